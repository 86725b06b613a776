/*
 * Starts the level-select music on the first physics step after this object loads, and only once
 * per instance.
 */
using UnityEngine;

public class SelectLevelMusic : MonoBehaviour
{
    private bool firstUpdate = true;

    private void FixedUpdate()
    {
        if (this.firstUpdate)
        {
            SoundManager.PlayMusic((int) SndIdSelectLevel.MUS_SELECTLEVEL);
            this.firstUpdate = false;
        }
    }
}
