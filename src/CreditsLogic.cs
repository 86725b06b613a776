/*
 * Starts the credits music once, on the first fixed update after the object becomes active.
 */
using UnityEngine;

public class CreditsLogic : MonoBehaviour {

    private bool firstUpdate = true;

    private void FixedUpdate()
    {
        if (firstUpdate)
        {
            SoundManager.PlayMusic((int) SndIdCredits.MUS_CREDITS);
            firstUpdate = false;
        }
    }    
}
