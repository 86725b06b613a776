using System;
using UnityEngine;

/// <summary>
/// Delegate to call when material animation finishes
/// </summary>
public delegate void MaterialAnimHandler();
