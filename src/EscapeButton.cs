/*
 * Turns the Android back key into scene navigation. Each Escape press loads the parent of the
 * current scene. For most screens that is the main menu; for HowToPlay and SelectAvatar_Android it
 * is level select. Pressing it on the main menu quits the app, and scenes not listed ignore the
 * key.
 */
using UnityEngine;

public class EscapeButton : MonoBehaviour
{
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            switch (Application.loadedLevelName)
            {
                case "Credits":
                    Application.LoadLevel("MainMenu_Android");
                    break;

                case "GameOver":
                    Application.LoadLevel("MainMenu_Android");
                    break;

                case "HowToPlay":
                    Application.LoadLevel("SelectLevel");
                    break;

                case "MainMenu_Android":
                    Application.Quit();
                    break;

                case "MoreGames":
                    Application.LoadLevel("MainMenu_Android");
                    break;

                case "SelectAvatar_Android":
                    // This is the only exit that purges the scene parameter manager, and it does
                    // so only when one is found in the scene.
                    SceneParamsManager paramMgr = FindObjectOfType(typeof(SceneParamsManager)) as SceneParamsManager;
                    if (paramMgr != null) paramMgr.Purge();
                    Application.LoadLevel("SelectLevel");
                    break;

                case "SelectLevel":
                    Application.LoadLevel("MainMenu_Android");
                    break;

                case "Settings":
                    Application.LoadLevel("MainMenu_Android");
                    break;

                case "ReplayLoader":
                    Application.LoadLevel("MainMenu_Android");
                    break;
            }
        }
    }
}
