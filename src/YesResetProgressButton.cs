/*
 * Confirms a progress reset. It closes the confirmation panel, gives input back to the main
 * controls, resets achievements, and deletes the stored scores and tutorial flag.
 */
using UnityEngine;

public class YesResetProgressButton : GUI3DButton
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
            SolnoLio.ResetAchievements();
            PlayerPrefs.DeleteKey("EasyScore");
            PlayerPrefs.DeleteKey("MediumScore");
            PlayerPrefs.DeleteKey("HardScore");
            // With these keys gone, level select reads 0 for each, so the tutorial box is ticked
            // again and Normal and Hard lock at the default distances.
            PlayerPrefs.DeleteKey("Tutorial");
        }
    }
}
