/*
 * Starts a Medium game from level select, or shows why it can't. When the button is enabled, a
 * click pushes the tutorial checkbox state and then the mode name onto the scene parameter
 * manager, and loads avatar selection. When disabled, it eases in the unlock popup, unless that
 * popup is already moving or showing.
 */
using System;
using UnityEngine;

public class MediumButton : GUI3DInteractiveObject
{
    public GUI3DPanel UnlockNormalPopup;
    public bool LoadingScreen;
    public bool Disabled;
    private SceneLoader loader;
    private SceneParamsManager paramMgr;
    private GUI3DCheckbox tutorialCheckbox;

    private void Start()
    {
        this.paramMgr = UnityEngine.Object.FindObjectOfType(typeof(SceneParamsManager)) as SceneParamsManager;
        this.loader = UnityEngine.Object.FindObjectOfType(typeof(SceneLoader)) as SceneLoader;
        // Takes whichever GUI3DCheckbox is found first; with several checkboxes in the scene it
        // may not be the tutorial one.
        this.tutorialCheckbox = UnityEngine.Object.FindObjectOfType(typeof(GUI3DCheckbox)) as GUI3DCheckbox;
    }

    public override void OnClick(Vector3 relativePosition)
    {
        if (!this.Disabled)
        {
            if (this.tutorialCheckbox.Checked)
            {
                this.paramMgr.Push(true);
            }
            else
            {
                this.paramMgr.Push(false);
            }
            this.paramMgr.Push("Medium");
            this.loader.LoadScene("SelectAvatar", this.LoadingScreen);
        }
        else if (!this.UnlockNormalPopup.IsEasingIn && !this.UnlockNormalPopup.IsEasingOut && !this.UnlockNormalPopup.IsShowing)
        {
            this.UnlockNormalPopup.StartEaseIn();
        }
    }
}
