/*
 * Shows a rate-this-game prompt drawn with immediate-mode GUI and remembers the answer in
 * PlayerPrefs. SessionStart counts launches and stamps the first launch date. Check uses that
 * count, the days since install and the Rated flag to decide whether to show, and Draw renders the
 * backdrop and three buttons while showing. Any button hides the prompt, runs OnClose if set and
 * disables this component; Yes and No also store Rated, so later Checks skip the prompt.
 */
using UnityEngine;
using System;

public class RateUs : MonoBehaviour
{
    public delegate void OnClose();

    /// <summary>
    /// Inspector thresholds: PROMPT_AT is the minimum SessionCount, DAYS_AFTER_INSTALL is the
    /// minimum number of whole days since InstallDate, and LINK_TO_MARKET is the URL opened on Yes.
    /// </summary>
    public int PROMPT_AT;
    public string LINK_TO_MARKET;
    public int DAYS_AFTER_INSTALL;

    public bool DEBUG_MODE = false;

    public Texture backdrop;
    public GUIStyle fontTitle;
    public GUIStyle fontBody;

    /// <summary>
    /// Static, so SessionStart counts only once per process, however many instances or scenes
    /// exist.
    /// </summary>
    static bool sessionStarted = false;
    
    bool showMessage = false;
    OnClose onClose = null;
    /// <summary>
    /// Set once a check has passed the day threshold, so later Check calls on this instance do
    /// nothing.
    /// </summary>
    bool dontShowAgainThisSession = false;

    void Awake()
    {
        DontDestroyOnLoad(this);
    }

    public bool IsShowing {
        get {
            return showMessage;
        }
    }

    public void SetOnClose(OnClose onClose)
    {
        this.onClose = onClose;
    }

    /// <summary>
    /// DEBUG_MODE always shows the prompt. Otherwise, with DAYS_AFTER_INSTALL 3 and PROMPT_AT 5, a
    /// player who installed 4 days ago with SessionCount 6 sees it, while SessionCount 4 keeps it
    /// hidden.
    /// </summary>
    public void Check()
    {
        if (DEBUG_MODE)
        {
            Debug.Log(string.Format("RateUs: Showed because DEBUG_MODE is on"));
            showMessage = true;
        }
        else if (!dontShowAgainThisSession)
        {
            // Verify if the game is already rated.
            bool gameRated = PlayerPrefs.GetInt("Rated", 0) == 1;

            if (!gameRated)
            {
                // Calculate the dayAfterInstall.
                DateTime installDate = Convert.ToDateTime(PlayerPrefs.GetString("InstallDate", DateTime.Now.ToString()));
                
                // Calculate de time span between today and the first time the player played the game.
                TimeSpan difference = DateTime.Now - installDate;

                if (difference.Days >= DAYS_AFTER_INSTALL)
                {
                    int sessionCount = PlayerPrefs.GetInt("SessionCount", 0);
                    
                    showMessage = sessionCount >= PROMPT_AT;
                   
                    // Set even when the count is too low, unlike the day-threshold branch below,
                    // which leaves Check free to evaluate again.
                    dontShowAgainThisSession = true;
                    Debug.Log(string.Format("RateUs: TimeSpan: {0} SessionCount: {1} ShowMsg: {2}", difference.Days, sessionCount, showMessage));
                }
                else
                {
                    Debug.Log(string.Format("RateUs: TimeSpan: {0} WILL NOT SHOW MESSAGE", difference.Days));
                    showMessage = false;
                }
            }
            else
            {
                Debug.Log("RateUs: The game was already rated or the player chose No");
            }
        }
    }

    /// <summary>
    /// Uses GUI calls, so it must run from OnGUI. Everything is placed from the backdrop's top-left
    /// corner, centered by halving with &gt;&gt;1: a 960-wide screen and a 400-wide backdrop give x
    /// = 480 - 200 = 280.
    /// </summary>
    public void Draw()
    {
        if (showMessage)
        {
            GUI.DrawTexture(new Rect((Screen.width >> 1) - (backdrop.width >> 1),
                                     (Screen.height >> 1) - (backdrop.height >> 1),
                                     backdrop.width,
                                     backdrop.height),
                            backdrop);
			GUI.Label(new Rect((Screen.width >> 1) - (backdrop.width >> 1),
                               (Screen.height >> 1) - (backdrop.height >> 1) + 20,
                               backdrop.width, 22), "Please Rate This Game!", fontTitle);
            GUI.Label(new Rect((Screen.width >> 1) - (backdrop.width >> 1) + 10,
                               (Screen.height >> 1) - (backdrop.height >> 1) + 40,
                               backdrop.width - 20, backdrop.height), 
                      "Your positive rating helps us to improve the game!", fontBody);

            // Buttons start 145 px below the backdrop top, 60 px apart and 54 px tall, so their
            // tops are at 145, 205 and 265; each button has empty text, and its caption is a label
            // drawn 15 px lower over it.
            int buttonsTop = 145;
            int labelOffset = 15;
            int step = 60;
            int h = 54;

            // Yes, take me to App Store!
            if (GUI.Button(new Rect((Screen.width >> 1) - (backdrop.width >> 1) + 13,
                                    (Screen.height >> 1) - (backdrop.height >> 1) + buttonsTop,
                                    backdrop.width - 26, h),
                            string.Empty))
            {
                showMessage = false;
                // Rated marks the prompt as answered; No sets it too, while Probably later leaves
                // it unset.
                PlayerPrefs.SetInt("Rated", 1);
                Application.OpenURL(LINK_TO_MARKET);

                if (onClose != null)
                    onClose();

                // Disabling the component makes HaveToShowMessage return false.
                enabled = false;
            }
            GUI.Label(new Rect((Screen.width >> 1) - (backdrop.width >> 1) + 10,
                               (Screen.height >> 1) - (backdrop.height >> 1) + buttonsTop + labelOffset,
                               backdrop.width - 20, h), "Yes, sure!", fontTitle);

            // No, thanks!
            if (GUI.Button(new Rect((Screen.width >> 1) - (backdrop.width >> 1) + 13,
                                    (Screen.height >> 1) - (backdrop.height >> 1) + buttonsTop + step,
                                    backdrop.width - 26,
                                    h),
                            string.Empty))
            {
                showMessage = false;
                PlayerPrefs.SetInt("Rated", 1);

                if (onClose != null)
                    onClose();

                enabled = false;
            }
            GUI.Label(new Rect((Screen.width >> 1) - (backdrop.width >> 1) + 10,
                               (Screen.height >> 1) - (backdrop.height >> 1) + buttonsTop + step + labelOffset,
                               backdrop.width - 20, h), "No, thanks.", fontTitle);

            // Maybe later...
            if (GUI.Button(new Rect((Screen.width >> 1) - (backdrop.width >> 1) + 13,
                                    (Screen.height >> 1) - (backdrop.height >> 1) + buttonsTop + step * 2,
                                    backdrop.width - 26,
                                    h),
                            string.Empty))
            {
                showMessage = false;

                if (onClose != null)
                    onClose();

                enabled = false;
            }
            GUI.Label(new Rect((Screen.width >> 1) - (backdrop.width >> 1) + 10,
                               (Screen.height >> 1) - (backdrop.height >> 1) + buttonsTop + step * 2 + labelOffset,
                               backdrop.width - 20, h), "Probably later!", fontTitle);
        }
    }

    /// <summary>
    /// Call once per launch: the static flag ignores repeats, the first launch ever (SessionCount
    /// 0) stores InstallDate, and each launch adds one to SessionCount.
    /// </summary>
    public static void SessionStart()
    {
        if (!sessionStarted)
        {
            int sessionCount = PlayerPrefs.GetInt("SessionCount", 0);

            if (sessionCount == 0)
            {
                // First game play
                PlayerPrefs.SetString("InstallDate", DateTime.Now.ToString());
            }

            sessionCount++;
            PlayerPrefs.SetInt("SessionCount", sessionCount);

            sessionStarted = true;
        }
    }

    public bool HaveToShowMessage()
    {
        return showMessage && enabled;
    }
}
