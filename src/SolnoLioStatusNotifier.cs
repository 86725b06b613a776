using UnityEngine;

/// <summary>
/// Simple notifier to internal backend statuses.
/// </summary>
public delegate void SolnoLioStatusNotifier();
