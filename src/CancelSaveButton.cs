using UnityEngine;

/// <summary>
/// Cancel save button.
/// </summary>
public class CancelSaveButton : GUI3DButton 
{
    /// <summary>
    /// The save panel.
    /// </summary>
    public GUI3DPanel SavePanel;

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

        // Hides the save panel and stops its events, handing input back to the replay panel.
        SavePanel.Visible = false;
        SavePanel.SetVisible(false);
        SavePanel.CheckEvents = false;
        ReplayPanel.CheckEvents = true;
    }
}
