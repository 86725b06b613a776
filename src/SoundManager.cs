using GameGlobals;
using UnityEngine;

/// <summary>
/// Callback with no arguments.
/// </summary>
public delegate void SoundManagerCallback();
