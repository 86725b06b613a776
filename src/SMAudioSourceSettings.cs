/*
 * Passes the settings sound id chosen in the inspector to the base audio source as an integer.
 */
using UnityEngine;

public class SMAudioSourceSettings : SMAudioSource
{
    public SndIdSettings sndId;

    protected override int getSndIdInt()
    {
        return (int)this.sndId;
    }
}
