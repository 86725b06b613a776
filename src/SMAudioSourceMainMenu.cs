/*
 * Passes the main-menu sound id chosen in the inspector to the base audio source as an integer.
 */
using UnityEngine;

public class SMAudioSourceMainMenu : SMAudioSource
{
    public SndIdMainMenu sndId;

    protected override int getSndIdInt()
    {
        return (int)this.sndId;
    }
}
