/*
 * Decides which difficulty buttons on level select can be used, based on the best scores stored in
 * PlayerPrefs. Start reads the easy and medium scores and sets the tutorial checkbox from the
 * Tutorial flag. It also disables the medium or hard button, and greys its label, when the score
 * that unlocks it is below the distance set in GlobalParameters. The first Update repeats the same
 * comparisons to swap each mode's enabled and disabled images.
 */
using UnityEngine;

public class LevelUnlocker : MonoBehaviour
{
    public MediumButton MediumBtn;
    public GUI3DText Medium;
    public HardButton HardBtn;
    public GUI3DText Hard;
    public GUI3DCheckbox TutorialCheckbox;
    public UnityEngine.Material DisabledMaterial;
    public GUI3DObject MediumEnabled;
    public GUI3DObject HardEnabled;
    public GUI3DObject MediumDisabled;
    public GUI3DObject HardDisabled;
    private int easyScore;
    private int mediumScore;
    private bool firstUpdate = true;

    private void Start()
    {
        UnityEngine.Debug.Log("LevelUnlocker Start");
        this.easyScore = PlayerPrefs.GetInt("EasyScore", 0);
        this.mediumScore = PlayerPrefs.GetInt("MediumScore", 0);
        // A stored Tutorial value of 0 ticks the box, and so does a missing key, which reads as 0.
        // Any other value clears it.
        if (PlayerPrefs.GetInt("Tutorial", 0) == 0)
        {
            this.TutorialCheckbox.Checked = true;
            this.TutorialCheckbox.UpdateState();
        }
        else
        {
            this.TutorialCheckbox.Checked = false;
            this.TutorialCheckbox.UpdateState();
        }
        UnityEngine.Debug.Log(string.Concat(new object[] { "LevelUnlocker: 1 = ", this.easyScore, " - ", GlobalParameters.Instance.MetersToUnlockNormalMode }));
        // Normal mode unlocks from the easy score and hard mode from the medium score. With the
        // default of 650, an easy score of 649 keeps Medium locked and 650 unlocks it.
        if (this.easyScore < GlobalParameters.Instance.MetersToUnlockNormalMode)
        {
            this.MediumBtn.Disabled = true;
            // The label is optional; the button is disabled either way.
            if (this.Medium != null)
            {
                this.Medium.renderer.material = this.DisabledMaterial;
            }
        }
        else
        {
            UnityEngine.Debug.Log("Normal mode unlocked!");
            this.MediumBtn.Disabled = false;
        }
        UnityEngine.Debug.Log(string.Concat(new object[] { "LevelUnlocker: 2 = ", this.mediumScore, " - ", GlobalParameters.Instance.MetersToUnlockHardMode }));
        if (this.mediumScore < GlobalParameters.Instance.MetersToUnlockHardMode)
        {
            this.HardBtn.Disabled = true;
            if (this.Hard != null)
            {
                this.Hard.renderer.material = this.DisabledMaterial;
            }
        }
        else
        {
            UnityEngine.Debug.Log("Hard mode unlocked!");
            this.HardBtn.Disabled = false;
        }
        UnityEngine.Debug.Log("LevelUnlocker: 3");
    }

    private void Update()
    {
        if (this.firstUpdate)
        {
            this.firstUpdate = false;
            // Each image pair is switched only when both halves are assigned, so a pair with one
            // half missing keeps the visibility it was given in the scene.
            if (this.easyScore < GlobalParameters.Instance.MetersToUnlockNormalMode)
            {
                if ((this.MediumEnabled != null) && (this.MediumDisabled != null))
                {
                    this.MediumEnabled.renderer.enabled = false;
                    this.MediumDisabled.renderer.enabled = true;
                }
            }
            else if ((this.MediumEnabled != null) && (this.MediumDisabled != null))
            {
                this.MediumEnabled.renderer.enabled = true;
                this.MediumDisabled.renderer.enabled = false;
            }
            if (this.mediumScore < GlobalParameters.Instance.MetersToUnlockHardMode)
            {
                if ((this.HardEnabled != null) && (this.HardDisabled != null))
                {
                    this.HardEnabled.renderer.enabled = false;
                    this.HardDisabled.renderer.enabled = true;
                }
            }
            else if ((this.HardEnabled != null) && (this.HardDisabled != null))
            {
                this.HardEnabled.renderer.enabled = true;
                this.HardDisabled.renderer.enabled = false;
            }
        }
    }
}
