using UnityEngine;

/// <summary>
/// Cancel button.
/// </summary>
public class CancelButton : GUI3DButton 
{
    /// <summary>
    /// The share panel.
    /// </summary>
    public GUI3DPanel SharePanel;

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

        // Turns keyboard autorotation off, hides the share panel, hands input back to the replay
        // panel and cancels the back-end operation.
        iPhoneKeyboard.autorotateToLandscapeRight = false;
        iPhoneKeyboard.autorotateToLandscapeLeft = false;

        SharePanel.Visible = false;
        SharePanel.SetVisible(false);
        SharePanel.CheckEvents = false;
        ReplayPanel.CheckEvents = true;

        FallingFredBackEnd.CancelOperation();
    }
}
