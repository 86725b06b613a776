/*
 * Returns from settings to the main menu without a loading screen. Before leaving, it saves both
 * volume levels to PlayerPrefs so they outlast the session.
 */
using System;
using UnityEngine;

public class SettingsBackToMenu : GUI3DInteractiveObject
{
    private SceneLoader loader;

    private void Start()
    {
        this.loader = UnityEngine.Object.FindObjectOfType(typeof(SceneLoader)) as SceneLoader;
    }

    public override void OnClick(Vector3 relativePosition)
    {
        PlayerPrefs.SetFloat("fxVolume", SoundConfig.fxVolume);
        PlayerPrefs.SetFloat("musicVolume", SoundConfig.musicVolume);
        this.loader.LoadScene("MainMenu", false);
    }
}
