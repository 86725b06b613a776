/*
 * Takes the next scene name from the SceneParamsManager stack on start and loads that scene once
 * the GUI3DPanel has finished easing in.
 */
using UnityEngine;
using System;

/// <summary>
/// Loader loads the scene passed through the scene params manager
/// </summary>
public class LoaderProxy:MonoBehaviour {

    private string scene = string.Empty;
    private GUI3DPanel panel;
    private SceneParamsManager paramMgr;
    private CameraFade cameraFade;
    private float time;

    private void Start()
    {
        paramMgr = FindObjectOfType(typeof(SceneParamsManager)) as SceneParamsManager;

        // For non real devices (and editor), add the param manager manually
        if (paramMgr == null)
        {
            GameObject go = new GameObject();
            paramMgr = go.AddComponent(typeof(SceneParamsManager)) as SceneParamsManager;
        }

        if (!paramMgr.IsEmpty)
        {
            scene = (string)paramMgr.Pop();
        }
        panel = FindObjectOfType(typeof(GUI3DPanel)) as GUI3DPanel;
    }

    private void FixedUpdate()
    {
        if (!panel.IsEasingIn)
        {
            Debug.Log("Loading...");
            if (scene != string.Empty)
            {
                // Only the millisecond part of the current time is used, so a reading whose
                // millisecond part is 250 passes 0.25.
                InitTime.SetStartTime(DateTime.Now.Millisecond/1000.0f);
                
                Application.LoadLevel(scene);
                // Clearing the name stops later ticks from loading the scene again.
                scene = string.Empty;
            }
        }
    }
        
}
