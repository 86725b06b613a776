/*
 * Passes the credits sound id chosen in the inspector to the base audio source as an integer.
 */
using UnityEngine;

public class SMAudioSourceCredits : SMAudioSource
{
    public SndIdCredits sndId;

    protected override int getSndIdInt()
    {
        return (int)this.sndId;
    }
}
