/*
 * Binds a settings slider to music volume. It shows the stored 0–1 value as 0–100, and each press
 * writes it back along with the live music level.
 */
using System;
using UnityEngine;

public class MusicVolumeSlider : GUI3DSlider
{
    private void Start()
    {
        this.Progress = Mathf.RoundToInt(SoundConfig.musicVolume * 100f);
    }

    public override void OnPress(Vector3 position)
    {
        base.OnPress(position);
        SoundConfig.musicVolume = this.Progress / 100f;
        SoundManager.MusicVolume = SoundConfig.musicVolume;
    }
}
