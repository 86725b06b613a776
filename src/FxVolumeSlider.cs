/*
 * Binds a settings slider to the effects volume. Start shows the stored 0–1 volume as a 0–100
 * position. Each press writes the position back as a volume and plays a click as feedback.
 */
using System;
using UnityEngine;

public class FxVolumeSlider : GUI3DSlider
{
    private int channel = -1;
    private int lastProgress;
    private float lastTime;

    private void Start()
	{
        this.Progress = Mathf.RoundToInt(SoundConfig.fxVolume * 100f);
		this.lastProgress = this.Progress;
	}

    public override void OnPress(Vector3 position)
	{
		base.OnPress(position);
        SoundConfig.fxVolume = this.Progress / 100f;
        SoundManager.FxVolume = this.Progress / 100f;
		// The click plays only when the value changed and at least 0.1 s has passed, so a drag
		// makes at most ten clicks a second.
		if ((this.Progress != this.lastProgress) && ((Time.time - this.lastTime) >= 0.1f))
		{
			this.lastTime = Time.time;
			this.channel = SoundManager.PlaySound((int) SndIdSettings.SND_CLICK);
			this.lastProgress = this.Progress;
		}
	}
}
