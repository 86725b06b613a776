using System;
using UnityEngine;

public class MusicVolumeSlider : GUI3DSlider
{
    private void Start()
    {
        this.Progress = (int) Mathf.RoundToInt((float) (SoundConfig.musicVolume * 100f));
    }

    public override void OnPress(Vector3 position)
    {
        base.OnPress(position);
        SoundConfig.musicVolume = ((float) this.Progress) / 100f;
        SoundManager.MusicVolume = SoundConfig.musicVolume;
    }
}
