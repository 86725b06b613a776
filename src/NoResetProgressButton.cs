/*
 * Cancels a progress reset. It hides the confirmation panel, stops it from taking input, and gives
 * input back to the main controls when they are assigned.
 */
using UnityEngine;

public class NoResetProgressButton : GUI3DButton
{
    public GUI3DPanel AreYouSurePanel;
    public GUI3DManager Controls;

    public override void OnClick(Vector3 relativePosition)
    {
        if (this.AreYouSurePanel != null)
        {
            if (this.Controls != null)
            {
                this.Controls.CheckEvents = true;
            }
            this.AreYouSurePanel.SetVisible(false);
            this.AreYouSurePanel.CheckEvents = false;
        }
    }
}
