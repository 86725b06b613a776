/*
 * Gives the base sound list two entries: the looping settings music and a non-looping click
 * effect, both returned on every GetSoundProps call.
 */
using UnityEngine;

public class SoundListSettings : SoundList
{
    private SoundProp[] sounds = new SoundProp[] { 
        new SoundProp("SettingsMusic.mp3", 0x80, true, SndType.SND_MUSIC, 100, 1f, 0f, 1f, 500f), new SoundProp("Click 02.wav", 0x80, false, SndType.SND_FX, 100, 1f, 0f, 1f, 500f)
     };

    private void Awake()
    {
        base.Awake();
    }

    protected override SoundProp[] GetSoundProps()
    {
        return this.sounds;
    }
}
