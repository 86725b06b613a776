using UnityEngine;

public class SelectLevelMusic : MonoBehaviour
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
