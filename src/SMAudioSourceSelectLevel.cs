/*
 * Passes the level-select sound id chosen in the inspector to the base audio source as an integer.
 */
using UnityEngine;

public class SMAudioSourceSelectLevel : SMAudioSource
{
    public SndIdSelectLevel sndId;

    protected override int getSndIdInt()
    {
        return (int)this.sndId;
    }
}
