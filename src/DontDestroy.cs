/*
 * Keeps this component's GameObject alive across scene loads once Start has run.
 */
using System;
using UnityEngine;

public class DontDestroy : MonoBehaviour
{
    private void Start()
    {
        UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
    }
}
