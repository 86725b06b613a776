/*
 * Shares one lazily created System.Random across all calls, returning floats in [0,1) or ints in
 * [0,maxBound) or [minBound,maxBound), with the upper bound excluded.
 */
using UnityEngine;
using System;

public class PseudoRandom
{
    private static System.Random _ran = null;
    public static float GetNextSingle()
    {
        if (_ran == null)
        {
            _ran = new System.Random();
        }

        return (float)_ran.NextDouble();
    }

    public static int GetNextInt(int maxBound)
    {
        if (_ran == null)
        {
            _ran = new System.Random();
        }

        // A negative maxBound makes Next throw.
        return _ran.Next(maxBound);
    }
    
    public static int GetNextInt(int minBound, int maxBound)
    {
        if (_ran == null)
        {
            _ran = new System.Random();
        }

        return _ran.Next(minBound, maxBound);
    }
}
