using UnityEngine;

/// <summary>
/// Turns the screen to the landscape side the device is held in, unless frozen (GameLogic freezes it for a round).
/// </summary>
public class OrientationChanger : MonoBehaviour
{
    private static bool freeze;

    public static void SetFreeze(bool freeze)
    {
        OrientationChanger.freeze = freeze;
    }

    private void Update()
    {
        if (freeze)
            return;
        if (Input.deviceOrientation == DeviceOrientation.LandscapeLeft)
            Screen.orientation = ScreenOrientation.LandscapeLeft;
        else if (Input.deviceOrientation == DeviceOrientation.LandscapeRight)
            Screen.orientation = ScreenOrientation.LandscapeRight;
    }
}
