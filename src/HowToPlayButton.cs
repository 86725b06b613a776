/*
 * When clicked, opens the InGame scene through the scene loader found at Start, with a loading
 * screen unless LoadingScreen is cleared.
 */
using System;
using UnityEngine;

public class HowToPlayButton : GUI3DInteractiveObject
{
    private SceneLoader loader;
    public bool LoadingScreen = true;

    private void Start()
    {
        this.loader = UnityEngine.Object.FindObjectOfType(typeof(SceneLoader)) as SceneLoader;
    }

    public override void OnClick(Vector3 relativePosition)
    {
        this.loader.LoadScene("InGame", this.LoadingScreen);
    }
}
