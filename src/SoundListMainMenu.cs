/*
 * Gives the base sound list one entry, a looping music track, returned on every GetSoundProps
 * call.
 */
using UnityEngine;

public class SoundListMainMenu : SoundList
{
    private SoundProp[] sounds = new SoundProp[] { 
        new SoundProp(string.Empty, 0x80, true, SndType.SND_MUSIC, 100, 1f, 0f, 1f, 500f)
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
