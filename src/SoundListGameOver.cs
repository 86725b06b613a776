/*
 * Gives the base sound list one entry, the looping "musica noticias.wav" track, returned on every
 * GetSoundProps call.
 */
using UnityEngine;

public class SoundListGameOver : SoundList
{
    private SoundProp[] sounds = new SoundProp[] { 
        new SoundProp("musica noticias.wav", 0x80, true, SndType.SND_MUSIC, 100, 1f, 0f, 1f, 500f)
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
