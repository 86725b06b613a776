using UnityEngine;

/// <summary>
/// Manages back to menu button.
/// </summary>
public class BackToMenuButton : GUI3DInteractiveObject 
{
    /// <summary>
    /// The scene loader.
    /// </summary>
    SceneLoader loader;

    /// <summary>
    /// Loading type.
    /// </summary>
    public bool LoadingScreen = true;

    /// <summary>
    /// Start this instance.
    /// </summary>
    private void Start()
    {
        loader = FindObjectOfType(typeof(SceneLoader)) as SceneLoader;
    }

    /// <summary>
    /// Call the parent and loads the scene with the screen or not.
    /// </summary>
    /// <param name="relativePosition">Button position.</param>
    public override void OnClick(Vector3 relativePosition)
    {        
        // Resets the time scale, which may be 0 or slowed, so the main menu runs at normal speed.
        Time.timeScale = 1;
        loader.LoadScene("MainMenu", LoadingScreen);       
    }
}
