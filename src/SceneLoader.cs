/*
 * Runs a scene change in two phases. LoadScene locks the parameter manager, starts fading all
 * sound and the camera out, and records the target. Update then waits until the sound fade has
 * reported back and the camera fade time has passed. Only then does it unlock the manager and load
 * either the target or LoadingScreen, with the target pushed onto the manager.
 */
using UnityEngine;

// Substitute for initial loader, no need to reload everything if the game is running
public class SceneLoader : MonoBehaviour
{
    private string scene = string.Empty;
    private bool loadingScreen = true;
    private CameraFade cameraFade;
    private bool fading;
    private float time;
    private SceneParamsManager paramMgr;
    private bool fadingMusic;

    void Awake()
    {
        paramMgr = FindObjectOfType(typeof(SceneParamsManager)) as SceneParamsManager;

        // For non real devices (and editor), add the param manager manually
        if (paramMgr == null)
        {
            GameObject go = new GameObject();
            paramMgr = go.AddComponent(typeof(SceneParamsManager)) as SceneParamsManager;
        }

        cameraFade = GetComponent<CameraFade>();
        fading = false;
    }
   
    public bool IsFading { get {return fading;}}

    public void LoadScene(string scene)
    {
        LoadScene(scene, true);
    }

    public void LoadScene(string scene, bool loadingScreen)
    {
        // Calls made while a transition is running are ignored, so the first target wins.
        if (!fading)
        {
            paramMgr.Lock();

            SoundManager.FadeOutAll(1.0f, new SoundManagerCallback(OnFinishFadeOut));
            fadingMusic = true;

            // Menu names map to their Android scenes, so MainMenu becomes MainMenu_Android, and
            // other names pass unchanged.
            switch (scene)
            {
                case "MainMenu": scene = "MainMenu_Android";
                    break;
                case "SelectAvatar": scene = "SelectAvatar_Android";
                    break;
            }
            
            this.scene = scene;
            cameraFade.FadeOut();
            fading = true;
            this.loadingScreen = loadingScreen;
            time = Time.time;
        }
    }

    private void OnFinishFadeOut()
    {
        fadingMusic = false;
    }

    private void Update()
    {
        // Both the finished sound fade and the elapsed camera fade duration are needed; either one
        // alone does not start the load.
        if (fading && !fadingMusic && Time.time-time >= cameraFade.fadeDuration)
        {
            fading = false;
            paramMgr.Unlock();
            if (loadingScreen)
            {
                paramMgr.Push(scene);                                
                Application.LoadLevel("LoadingScreen");        
            }
            else
                Application.LoadLevel(scene);
        }
    }
}
