using UnityEngine;

/// <summary>
/// The cancel upload button.
/// </summary>
public class CancelUploadButton : GUI3DButton 
{
    /// <summary>
    /// The upload panel.
    /// </summary>
    public GUI3DPanel UploadPanel;

    /// <summary>
    /// The replay panel.
    /// </summary>
    public GUI3DPanel ReplayPanel;
    
    /// <summary>
    /// Called when there is a release of the button.
    /// </summary>
    public override void OnRelease()
    {
        base.OnRelease();

        // Turns keyboard autorotation off, hides the upload panel, hands input back to the replay
        // panel and cancels the back-end operation.
        iPhoneKeyboard.autorotateToLandscapeRight = false;
        iPhoneKeyboard.autorotateToLandscapeLeft = false;

        UploadPanel.Visible = false;
        UploadPanel.SetVisible(false);
        UploadPanel.CheckEvents = false;
        ReplayPanel.CheckEvents = true;

        FallingFredBackEnd.CancelOperation();
    }
}
