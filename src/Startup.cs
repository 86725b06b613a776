/*
 * Runs at app launch. On iPhone and Android, Awake stops the screen from dimming and logs device
 * details. Start initialises in-app billing with a license key. Each Update then loads the Android
 * main menu, unless an ARMLicenseListener was found in the scene during Awake; in that case this
 * scene stays.
 */
using System;
using UnityEngine;

public class Startup : MonoBehaviour
{
    private bool isKorean;
    private bool start = true;

    private void Awake()
    {
        if (UnityEngine.Application.platform == RuntimePlatform.IPhonePlayer || UnityEngine.Application.platform == RuntimePlatform.Android)
        {
            iPhoneSettings.screenCanDarken = false;
            Debug.Log("Android model: " + iPhoneSettings.model);
            Debug.Log("Android name: " + iPhoneSettings.name);
            Debug.Log("Android systemName: " + iPhoneSettings.systemName);
            Debug.Log("Android generation: " + iPhoneSettings.generation);
        }
        this.isKorean = UnityEngine.Object.FindObjectOfType(typeof(ARMLicenseListener)) != null;
    }

    private void Start()
    {
        SolnoLioInApp.Instance.Init("YOUR_GOOGLE_PLAY_LICENSE_PUBLIC_KEY");
    }

    private void Update()
    {
        if (!this.isKorean)
        {
            Application.LoadLevel("MainMenu_Android");
        }
    }
}
