/*
 * Closes the panel it sits on after a delay. While the panel eases in, the countdown is held at
 * WaitTime. After that it counts down by frame time and starts the ease-out at zero. With the
 * default of 3, the panel closes about three seconds after its ease-in ends.
 */
using UnityEngine;

public class UnlockPopup : MonoBehaviour
{
    private bool firstUpdate = true;
    private float lastLevel;
    private GUI3DPanel panel;
    private float timer;
    public float WaitTime = 3f;

    private void Start()
    {
        this.panel = base.GetComponent<GUI3DPanel>();
        this.timer = 0f;
    }

    private void Update()
    {
        if (!this.panel.IsEasingIn)
        {
            if (this.timer > 0f)
            {
                this.timer -= Time.deltaTime;
                if (this.timer <= 0f)
                {
                    this.timer = 0f;
                    this.panel.StartEaseOut();
                }
            }
        }
        else
        {
            this.timer = this.WaitTime;
        }
    }
}
