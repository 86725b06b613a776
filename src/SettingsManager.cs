using UnityEngine;

public class SettingsManager : MonoBehaviour
{
    private bool firstUpdate = true;

    private void FixedUpdate()
    {
        if (this.firstUpdate)
        {
            SoundManager.PlayMusic(0);
            this.firstUpdate = false;
        }
    }
}
