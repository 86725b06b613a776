/*
 * Shows a "normal mode unlocked" panel once, when an Easy run first reaches
 * GlobalParameters.MetersToUnlockNormalMode. Start disables the component if the saved EasyScore
 * already meets that threshold. Update disables it during a replay or outside the Easy level.
 * Otherwise it disables itself after easing the panel in, waiting WaitTime seconds and easing it
 * out.
 */
using UnityEngine;

public class NormalModeGUI : MonoBehaviour {
	public float WaitTime = 3f;
	private AvatarMovement avatarMovement = null;
	private GameLogic gameLogic = null;
	private GUI3DPanel panel = null;
	private float timer = 0f;
	private bool ready = false;
    private ReplayManager replayManager = null;
	
	// Use this for initialization
	void Start () 
	{
		this.replayManager = FindObjectOfType(typeof(ReplayManager)) as ReplayManager;
		
		int score = PlayerPrefs.GetInt("EasyScore", 0);
		if (score < GlobalParameters.Instance.MetersToUnlockNormalMode) 
		{
			this.gameLogic = FindObjectOfType(typeof(GameLogic)) as GameLogic;
			this.avatarMovement = FindObjectOfType(typeof(AvatarMovement)) as AvatarMovement;
			this.panel = this.GetComponent<GUI3DPanel>();
			this.timer = 0f;
        }
        else
        {
            this.enabled = false;
        }
	}
	
	// Update is called once per frame
	void Update () 
	{
        // avatarMovement is only assigned when Start finds the unlock still pending, so a null
        // here also ends the component.
        if (!replayManager.Playing && avatarMovement != null)
        {
            if (gameLogic.level != "Easy")
            {
                this.enabled = false;
            }
            else
            {
                // ready keeps the ease-in from repeating on later frames while Meters stays above
                // the threshold.
                if (!this.ready && avatarMovement.Meters >= GlobalParameters.Instance.MetersToUnlockNormalMode)
                {
                    Debug.Log("Normal mode unlocked!");
                    this.panel.StartEaseIn();
                    this.timer = WaitTime;
                    this.ready = true;
                }

                // The countdown only runs after the unlock, since timer is zero until then.
                if (this.timer > 0f)
                {
                    this.timer -= Time.deltaTime;
                    if (this.timer <= 0f)
                    {
                        this.timer = 0f;
                        this.panel.StartEaseOut();
                        this.enabled = false;
                    }
                }
            }
        }
        else
        {
            this.enabled = false;
        }
	}
}
