/*
 * Starts the settings music on the first physics step after this object loads, and only once per
 * instance.
 */
using UnityEngine;

public class SettingsManager : MonoBehaviour
{
    private bool firstUpdate = true;

    private void FixedUpdate()
    {
        if (this.firstUpdate)
        {
            SoundManager.PlayMusic((int) SndIdSettings.MUS_SETTINGS);
            this.firstUpdate = false;
        }
    }
}
