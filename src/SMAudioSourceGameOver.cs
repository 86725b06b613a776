/*
 * Passes the game-over sound id chosen in the inspector to the base audio source as an integer.
 */
using UnityEngine;

public class SMAudioSourceGameOver : SMAudioSource
{
    public SndIdGameOver sndId;

    protected override int getSndIdInt()
    {
        return (int)this.sndId;
    }
}
