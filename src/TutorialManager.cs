/*
 * Runs an in-game tutorial as a sequence of panels, one per step, shown over a background once the
 * avatar's get-ready timer has run out. Each frame it calls the handler for the current step. A
 * step hides its panel and advances after three seconds; for the first step those seconds count
 * only while the avatar moves along x, and for the third only while it moves along z. After the
 * last step the background eases out and the tutorial switches itself off.
 */
using UnityEngine;

public class TutorialManager : MonoBehaviour
{
	public GUI3DPanel[] Steps;
	public GUI3DPanel Background;
	
	private int currentStep;
	private AvatarMovement avatar;
	private static TutorialManager instance = null;
	
	private bool tutorial = false;
	
	public bool Tutorial
	{
		get{ return tutorial; }
		// Any assignment, even false, hides all panels and re-arms the opening fade. Init does not
		// reset currentStep or timer, so a restarted tutorial resumes from the step it had
		// reached.
		set{ tutorial = value; Init(); }
	}
	
	private bool firstTime = true;
	
	private float timer;
	
	public static TutorialManager Instance
	{
		get
		{
			return instance;
		}
	}
	
	private void Awake()
	{
		instance = this;
	}
	
	private void Start()
	{
		Init();
		avatar = (AvatarMovement)FindObjectOfType(typeof(AvatarMovement));
	}
	
	private void OnEnable ()
	{
		instance = this;
		
		if(avatar == null)
		{
			avatar = (AvatarMovement)FindObjectOfType(typeof(AvatarMovement));
		}
	}
	
	private void OnDisable ()
	{
		instance = null;
	}
	
	private void Init()
	{
		// Hide everything
		foreach(GUI3DPanel step in Steps)
		{
			step.Visible = false;
			step.SetVisible(false);
		}
		Background.Visible = false;
		Background.SetVisible(false);
		
		firstTime = true;
	}
	
	private void Update()
	{
		if(tutorial)
		{
			if(avatar.GetReadyTimer <= 0 && firstTime)
			{
				Background.EaseIn = true;
				Background.EaseOut = true;
				Background.StartEaseIn();
				
				Steps[0].EaseIn = true;
				Steps[0].EaseOut = true;
				Steps[0].StartEaseIn();
				firstTime = false;
			}
			
			if(!firstTime)
			{
				if(currentStep < Steps.Length)
				{
					// The switch below handles indices 0 to 5 only, so a step beyond those is
					// shown but has no handler to advance it.
					if(!Steps[currentStep].Visible)
					{
						Steps[currentStep].SetVisible(true);
					}
					
					switch(currentStep)
					{
						case 0:
							Step1();
						break;
						case 1:
							Step2();
						break;
						case 2:
							Step3();
						break;
						case 3:
							Step4();
						break;
						case 4:
							Step5();
						break;
						case 5:
							Step6();
						break;
					}
				}
				else
				{
					Background.StartEaseOut();
					tutorial = false;
				}
			}
		}
	}
	
	private void Step1()
	{
		if(!Background.Visible)
		{
			Background.SetVisible(true);
			Background.Visible = true;
		}
		if(Mathf.Abs(avatar.Root.velocity.x) > 1)
		{
			timer += Time.deltaTime;
			if(timer >= 3)
			{
				timer = 0;
				Steps[currentStep].SetVisible(false);
				currentStep++;
			}
		}
	}
	
	private void Step2()
	{
		timer += Time.deltaTime;
		if(timer >= 3)
		{
			timer = 0;
			Steps[currentStep].SetVisible(false);
			currentStep++;
		}
	}
	
	private void Step3()
	{
		if(Mathf.Abs(avatar.Root.velocity.z) > 1)
		{
			timer += Time.deltaTime;
			if(timer >= 3)
			{
				timer = 0;
				Steps[currentStep].SetVisible(false);
				currentStep++;
			}
		}
	}
	
	private void Step4()
	{
		timer += Time.deltaTime;
		if(timer >= 3)
		{
			timer = 0;
			Steps[currentStep].SetVisible(false);
			currentStep++;
		}
	}
	
	private void Step5()
	{
		timer += Time.deltaTime;
		if(timer >= 3)
		{
			timer = 0;
			Steps[currentStep].SetVisible(false);
			currentStep++;
		}
	}
	
	private void Step6()
	{
		timer += Time.deltaTime;
		if(timer >= 3)
		{
			timer = 0;
			// Unlike the earlier steps, the last one eases its panel out instead of hiding it at
			// once.
			Steps[currentStep].StartEaseOut();
			currentStep++;
		}
	}
}
