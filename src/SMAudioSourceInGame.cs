/*
 * Passes the in-game sound id chosen in the inspector to the base audio source as an integer.
 */
using UnityEngine;

public class SMAudioSourceInGame : SMAudioSource
{
    public SndIdInGame sndId;

    protected override int getSndIdInt()
    {
        return (int)this.sndId;
    }
}
