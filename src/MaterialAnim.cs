/*
 * Animates a material's color back and forth between two colors: AnimMaterial stores the settings
 * and starts the run, and Update lerps one leg per switchTime, reverses direction after each leg
 * and calls the finish handler once the legs run out.
 */
using UnityEngine;

public class MaterialAnim : MonoBehaviour
{
	//Material
	private Material mat;
	
	//Color 1
	private Color c1;
	
	//Color 2
	private Color c2;
	
	//Animation started
	private bool started = false;
	
	//Time
	private float accumTime = 0;
	
	//SwitchTime
	private float switchTime = 0;
	
	//onFinish handler
	private MaterialAnimHandler hnd;
	
	// Toggle true/false
	private bool c1Toc2 = false;
	
	//Iteration count
	private int iterationLeft = 0;
	
	void Start()
	{
		started = false;
	}

	void Update ()
	{
		if(started)
		{
			if(c1Toc2)
				mat.color = Color.Lerp(c1, c2, accumTime / switchTime);
			else
				mat.color = Color.Lerp(c2, c1, accumTime / switchTime);

			accumTime += Time.deltaTime;
			if(accumTime >= switchTime)
			{
				c1Toc2 = !c1Toc2;
				accumTime = 0;
				
				iterationLeft--;
				if(iterationLeft == 0)
				{
					started = false;
					
					if(hnd != null)
						hnd();
				}
			}
		}
	}
	
	public void AnimMaterial(Material mat, Color c1, Color c2, int iterationCount, float totalTime, MaterialAnimHandler onFinish)
	{
		this.mat = mat;
		this.c1 = c1;
		this.c2 = c2;
		// Each leg lasts totalTime / iterationCount; e.g. 2 s over 4 legs gives 0.5 s per leg:
		// c1→c2, c2→c1, c1→c2, c2→c1.
		this.switchTime = totalTime / iterationCount;
		this.hnd = onFinish;
		this.started = true;
		this.c1Toc2 = true;
		this.iterationLeft = iterationCount;
	}
}
