/*
 * Opens the reset confirmation panel. It moves input there by turning off event checks on the main
 * controls and turning them on for the panel.
 */
using UnityEngine;

public class ResetProgress : GUI3DButton
{
    public GUI3DPanel AreYouSurePanel;
    public GUI3DManager Controls;

    public override void OnClick(Vector3 relativePosition)
    {
        if (this.AreYouSurePanel != null)
        {
            if (this.Controls != null)
            {
                this.Controls.CheckEvents = false;
            }
            this.AreYouSurePanel.SetVisible(true);
            this.AreYouSurePanel.CheckEvents = true;
        }
    }
}
