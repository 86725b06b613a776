using UnityEngine;

/// <summary>
/// Simple delegate.
/// </summary>
public delegate void SolnoLioSimpleDelegate();
