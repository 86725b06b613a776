/*
 * Static game clock: deltaTime and fixedDeltaTime are Unity's values scaled by timeScale, while
 * time and fixedTime pass through unscaled.
 */
using UnityEngine;

public class GameTime {
    public static float timeScale = 1;
    public static float deltaTime {
        get {
            return Time.deltaTime * timeScale;
        }
    }
    public static float fixedDeltaTime {
        get {
            return Time.fixedDeltaTime * timeScale;
        }
    }

    public static float time {
        get {
            return Time.time;
        }
    }

    public static float fixedTime {
        get {
            return Time.fixedTime;
        }
    }
}
