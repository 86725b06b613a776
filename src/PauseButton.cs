using UnityEngine;

/**
 * Handles pausing the game when active.
 **/
public class PauseButton : GUI3DButton 
{
    #region Public variables

	public GUI3DPanel PauseScreen = null;			// Pause screen

	#endregion

	public SceneLoader loader;

    #region Methods

    /// <summary>
    /// Init values.
    /// </summary>
    void Start()
    {
		loader = FindObjectOfType(typeof(SceneLoader)) as SceneLoader;
    }

	/// <summary>
	/// Escape pauses normal play but leaves a replay back to the main menu.
	/// </summary>
	void Update() {
		if (Input.GetKeyDown (KeyCode.Escape)) {
			if(!GameLogic.Instance.playingReplay)
			{
				Pause ();
			}
			else
			{
				Application.LoadLevel ("MainMenu");
			}
		}
	}

    /// <summary>
    /// When clicked.
    /// </summary>
    /// <param name="position">The position which was clicked.</param>
    public override void OnClick(Vector3 position)
    {
        base.OnClick(position);
		Pause ();
    }

	private void Pause() 
	{
        // do not pause GUI while a sub-panel visible
		if (!loader.IsFading  && !PauseScreen.CheckEvents) 
		{
			// A zero time scale freezes physics and time-based updates until reset.
			Time.timeScale = 0f;
			PauseScreen.SetVisible(true);
            PauseScreen.CheckEvents = true;
		}
	}

    #endregion
}
