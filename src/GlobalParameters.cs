/*
 * Holds game-wide settings, such as the unlock distances and the gore flag, in one object that
 * survives scene loads. Instance returns the object recorded by Start. Failing that, it finds one
 * in the scene, and failing that, it creates a new GameObject carrying the component with its
 * default field values.
 */
using System;
using UnityEngine;

public class GlobalParameters : MonoBehaviour
{
    private static GlobalParameters instance = null;
    public string LastReplayLink = string.Empty;
    public int MetersToUnlockHardMode = 650;
    public int MetersToUnlockNormalMode = 650;
    public bool OpenFeint;
    public string[] SocialNetworkMessages;
    public bool Gore = true;

    private void Start()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public static GlobalParameters Instance
    {
        get
        {
            if (instance == null)
            {
                // The scene's object may not have run Start yet.
                instance = FindObjectOfType(typeof(GlobalParameters)) as GlobalParameters;
            }
            if (instance == null)
            {
                instance = new GameObject { name = "GlobalParameters" }.AddComponent<GlobalParameters>();
            }
            return instance;
        }
    }
}
