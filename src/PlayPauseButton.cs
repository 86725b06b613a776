using UnityEngine;

/// <summary>
/// Play and pause button used for replay-saving.
/// </summary>
public class PlayPauseButton : GUI3DButton 
{
    #region Public variables
   
    public GUI3DText PlayPauseButtonText = null;  // Button text

	public GUI3DObject StartKor = null;
	public GUI3DObject StopKor = null;
    #endregion

    #region Private variables

    private bool play = false;                  // Play state
    private ReplayManager replaySaver = null;   // Reference to replaySaver
    private bool firstUpdate = true;            // If first update

    #endregion

    #region Methods

    /// <summary>
    /// Initializes values.
    /// </summary>
    void Start()
    {
        this.replaySaver = FindObjectOfType(typeof(ReplayManager)) as ReplayManager;

		if (StopKor != null) 
		{
			StopKor.renderer.enabled = false;
		}
	}

    void Update()
    {
        // Hides the stop graphic again on the first frame in case another script showed it in its
        // own Start.
        if (this.firstUpdate)
        {
            this.firstUpdate = false;
            if (StopKor != null) 
		    {
			    StopKor.renderer.enabled = false;
		    }
        }
    }

	public void SetPlayState(bool play) 
	{
		this.play = play;
        if (play)
        {
			if(PlayPauseButtonText != null)
			{
				this.PlayPauseButtonText.Text = "Stop"; // Set button text
			}
			else
			{
				StartKor.renderer.enabled = false;
				StopKor.renderer.enabled = true;
			}
            this.replaySaver.Play();                                           // Tell the replay manager to play
        }
        else
        {
			if(PlayPauseButtonText != null)
			{
            	this.PlayPauseButtonText.Text = "Start"; // Set button text
			}
			else
			{
				StartKor.renderer.enabled = true;
				StopKor.renderer.enabled = false;
			}
            this.replaySaver.Stop();                                           // Tell the replay manager to stop
            SoundManager.StopAllSounds();										 // stop all sounds 
        }
	}

    /// <summary>
    /// When clicked.
    /// </summary>
    /// <param name="position">The position of the click.</param>
    public override void OnClick(Vector3 position)
    {
        base.OnClick(position);
        
        // Each click toggles between playing and stopping the replay.
        this.play = !this.play; // Switching play
		SetPlayState(this.play);
    }
	
    #endregion
}
