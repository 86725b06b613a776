/*
 * Runs one round of the falling game scene. Awake reads the launch values from SceneParamsManager
 * and spawns the matching avatar prefab. Start then either sets up a replay, or picks the
 * difficulty, stored best score and tutorial flag before the level is built. FixedUpdate starts
 * the music, raises the avatar's falling-speed cap with the level and tracks the live best score.
 * When the torso stops dropping, it pushes the results and loads the GameOver scene. Start reads
 * type, replayFilename and currentAvatar from Awake, so Awake must run first, and OnDisable saves
 * the round's distance per difficulty.
 */
using System.Xml.Serialization;
using System.Xml.XPath;
using UnityEngine;

public class GameLogic : MonoBehaviour {

    /// <summary>
    /// Parallel to AvatarPrefabs: the prefab at index i is spawned when currentAvatar equals
    /// Avatars[i].
    /// </summary>
    public string[] Avatars;
    public GameObject[] AvatarPrefabs;

    /// <summary>
    /// Seconds the dead timer must reach once the torso has gone more than 2 seconds without a
    /// counted fall, so with the default 3 a stall of about 5 seconds ends the round.
    /// </summary>
    public float WaitUntilDead = 3;
    /// <summary>
    /// Difficulty used when no value replaces it; Awake may pop one for a View Replay, and Start
    /// may pop one for a normal round.
    /// </summary>
    public string level = "Easy";
    /// <summary>
    /// Avatar name used when nothing replaces it; Awake may take one from the launch values or from
    /// a replay.
    /// </summary>
    public string currentAvatar = "Fred";

    public GUI3DPanel ReplayPanel;
    public GUI3DPanel ReplayPanelWithoutSave;
    public GUI3DPanel ReplayIconsPanel;
    public GUI3DPanel ReplayIconsPanelWithoutSave;
    public GUI3DPanel PauseButtonPanel;

    public GUI3DPanel HiScorePanel;

    public GUI3DText HiScoreLabel;
    public GUI3DText HiScoreLabelShadow;
    public GUI3DText HiScore;
    public GUI3DText HiScoreShadow;

    public GameObject AssetsCache;

    /// <summary>
    /// Head whose Energy reaching 0 flags the end of the game.
    /// </summary>
    private MemberBehaviour head = null;
    /// <summary>
    /// Avatar root whose height drives the fall detection in FixedUpdate.
    /// </summary>
    private Rigidbody torso = null;

    private LevelFactory levelFactory = null;
    private AvatarMovement avatar = null;

    /// <summary>
    /// Seconds accumulated while no fall has been counted for over 2 seconds; reset to 0 by any
    /// counted fall.
    /// </summary>
    private float deadTimer = 0;
    private SceneLoader loader = null;
    
    private ReplayManager replayManager = null;
    
    private SceneParamsManager paramMgr = null;

    /// <summary>
    /// Can be set before Awake to replay ReplayInfo.data, and Start also sets it for replays read
    /// from a file. While it is true, the high-score tracking, distance caching and death check are
    /// skipped.
    /// </summary>
    public bool playingReplay = false;

    /// <summary>
    /// Range between the avatar's maximum and minimum falling speed, read once so FixedUpdate can
    /// scale it by level progress.
    /// </summary>
    private float factor;
    /// <summary>
    /// The avatar's original maximum falling speed, kept as the cap because FixedUpdate overwrites
    /// avatar.MaxFallingSpeed every step.
    /// </summary>
    private float maxFallingSpeed;
    /// <summary>
    /// Makes the music and wind sound start on the first step only.
    /// </summary>
    private bool firstUpdate = true;
    /// <summary>
    /// Set once the round-ending scene load is requested; FixedUpdate then does nothing more.
    /// </summary>
    private bool loading = false;

    private float startLevelMeters = 0;

    private int sndWindLoopChannel;

    private TutorialManager tutorialManager = null;

    private bool isDownloadingReplay = false;

    /// <summary>
    /// Shown best score: it starts at the stored value for the level and follows the distance once
    /// the round beats it.
    /// </summary>
    private int highScore = 0;

    /// <summary>
    /// Limits the achievement sound to once per round.
    /// </summary>
    private bool highScoreBroken = false;
    
    /// <summary>
    /// True when the stored best for the level was 0, which suppresses the achievement sound.
    /// </summary>
    private bool isHighScoreZero = false;

    /// <summary>
    /// Launch type popped in Awake and checked again in Start to choose the replay setup.
    /// </summary>
    private string type;
    private string replayFilename;

    /// <summary>
    /// Values are taken in a fixed order: first the launch type. For View Replay the level comes
    /// next, and either replay type then takes the file name. Any other type takes the avatar name.
    /// Replay types are honoured only outside the web player builds; on those builds they fall
    /// through to the avatar-name branch.
    /// </summary>
    void Awake() {
        // Published first, so Instance needs no scene search while this object is alive.
        instance = this;
        paramMgr = FindObjectOfType(typeof(SceneParamsManager)) as SceneParamsManager;
        replayManager = FindObjectOfType(typeof(ReplayManager)) as ReplayManager;

        // With no manager left by an earlier scene, a new one is created so the later IsEmpty, Pop
        // and Push calls have a target.
        if (paramMgr == null) {
            var obj = new GameObject();
            paramMgr = obj.AddComponent(typeof(SceneParamsManager)) as SceneParamsManager;
        }

        replayManager.Init();

        // A replay already held in ReplayInfo.data names its own avatar.
        if (playingReplay) {
            currentAvatar = replayManager.GetAvatarFromString(ReplayInfo.data);
        } else {
            if (!paramMgr.IsEmpty) {
                type = (string) paramMgr.Pop();
                if ((type == "View Replay" || type == "Load Replay") && Application.platform != RuntimePlatform.WindowsWebPlayer 
                    && Application.platform != RuntimePlatform.OSXWebPlayer) {
                    if (type == "View Replay")
                        level = (string) paramMgr.Pop();
                    replayFilename = (string) paramMgr.Pop();                              
                    {
                        Debug.Log(replayFilename);
                        currentAvatar = replayManager.GetAvatarFromDocument(replayFilename);
					    Debug.Log("Replay from string");
                    }
                } else {
                    currentAvatar = (string)paramMgr.Pop();
                    Debug.Log("Current Avatar: " + currentAvatar);
                }
            }
        }

        // Linear search over the parallel arrays. With no match, no avatar is spawned here, and
        // FixedUpdate keeps looking one up each step.
        for (int i = 0; i < Avatars.Length; ++i) {
            if (currentAvatar == Avatars[i]) {
                Instantiate(AvatarPrefabs[i]);
                break;
            }
        }

        // Runs after the instantiation, so an avatar spawned above already exists in the scene
        // when this is called.
        replayManager.SetAvatarObjects();

        // Landscape autorotation is off for the round; OnDisable turns it back on.
        iPhoneKeyboard.autorotateToLandscapeRight = false;
        iPhoneKeyboard.autorotateToLandscapeLeft = false;
    }

    // Use this for initialization
    void Start() {
        GlobalParameters.Instance.LastReplayLink = string.Empty;
        // Normal time speed for the round; OnDisable resets it as well when leaving.
        Time.timeScale = 1;
        tutorialManager = FindObjectOfType(typeof(TutorialManager)) as TutorialManager;
        levelFactory = FindObjectOfType(typeof(LevelFactory)) as LevelFactory;
        // The head is found by object name; if it is missing here, FixedUpdate retries until it
        // exists.
        var go = GameObject.Find("head");
        if (go != null)
            head = go.GetComponent<MemberBehaviour>();
        avatar = FindObjectOfType(typeof(AvatarMovement)) as AvatarMovement;
        if (avatar != null)
            torso = avatar.Root;

        loader = FindObjectOfType(typeof(SceneLoader)) as SceneLoader;
        // Replay given as a string: it is loaded, recording stops, playback begins, the replay
        // panel takes input, the pause button is hidden, and the score slot shows the replay's
        // difficulty.
        if (playingReplay) {
			Debug.Log("Playing replay");
            replayManager.LoadFromString(ReplayInfo.data);
            replayManager.StopRecording();
            replayManager.BeginReplay();
            
            ReplayPanel.SetVisible(true);
            ReplayPanel.CheckEvents = true;

            if (ReplayIconsPanel != null)
                ReplayIconsPanel.SetVisible(true);

            if (PauseButtonPanel != null) {
                PauseButtonPanel.SetVisible(false);
                PauseButtonPanel.CheckEvents = false;
            }

            HiScore.Text = ReplayInfo.difLevel;
            HiScoreShadow.Text = ReplayInfo.difLevel;

            isDownloadingReplay = false;
		}
        else {
            // Replay read from the file named in Awake, with the tutorial turned off. View Replay
            // shows the panel that has a save option, and Load Replay shows the one without. Only
            // the shown panel checks events.
            if ((type == "View Replay" || type == "Load Replay") && Application.platform != RuntimePlatform.WindowsWebPlayer
                && Application.platform != RuntimePlatform.OSXWebPlayer) {
                replayManager.LoadFromDocument(replayFilename);
                tutorialManager.Tutorial = false;
                playingReplay = true;
                replayManager.StopRecording();
                replayManager.BeginReplay();
				Debug.Log ("BeginReplay");
                
                if (type == "View Replay") {
                    ReplayPanel.SetVisible(true);
                    ReplayPanel.CheckEvents = true;

                    ReplayPanelWithoutSave.CheckEvents = false;

                    ReplayIconsPanel.SetVisible(true);
					Debug.Log("View replay");
                }
                else {
                    ReplayPanel.CheckEvents = false;
                    ReplayPanelWithoutSave.SetVisible(true);
                    ReplayPanelWithoutSave.CheckEvents = true;

                    ReplayIconsPanelWithoutSave.SetVisible(true);
                }
				
                if (PauseButtonPanel != null) {
                    PauseButtonPanel.SetVisible(false);
                    PauseButtonPanel.CheckEvents = false;
                }

                HiScorePanel.Visible = false;
                HiScorePanel.SetVisible(false);
            }
            else {
                // Normal round with launch values: the next value is the level, and a null or
                // non-string value falls back to Easy.
                if (!paramMgr.IsEmpty) {
                
                    HiScorePanel.Visible = true;
                    HiScorePanel.SetVisible(true);
                    object pop = paramMgr.Pop();
                    if (pop != null && pop is string) {
                        level = (string) pop;
                    }
				    else {
					    level = "Easy";
				    }

                    // Each level reads its own stored best and passes a level number: Easy 1,
                    // Medium 5, Hard 10. Any other string matches nothing, leaving highScore at 0
                    // and SetLevel uncalled.
                    switch (level) {
                    case "Easy":
                        highScore = PlayerPrefs.GetInt("EasyScore", 0);
                        levelFactory.SetLevel(1);
                        break;
                    case "Medium":
                        highScore = PlayerPrefs.GetInt("MediumScore", 0);
                        levelFactory.SetLevel(5);
                        break;
                    case "Hard":
                        highScore = PlayerPrefs.GetInt("HardScore", 0);
                        levelFactory.SetLevel(10);
                        break;
                    }

                    // Marks a first play on this level, so beating a score of 0 plays no
                    // achievement sound.
                    if (highScore == 0) {
                        isHighScoreZero = true;
                    }
                    else {
                        isHighScoreZero = false;
                    }

                    HiScore.Text = highScore.ToString();
                    HiScoreShadow.Text = highScore.ToString();
                
                    // An optional bool after the level sets the tutorial. If no value is left, the
                    // tutorial is off; a value that is not a bool leaves the flag unchanged.
                    if (!paramMgr.IsEmpty) {
                        pop = paramMgr.Pop();
                        if (pop != null && pop is bool) {
                            tutorialManager.Tutorial = (bool)pop;
                        }
                    }
                    else {
                        tutorialManager.Tutorial = false;
                    }
                    // The level is built after SetLevel has chosen its starting number.
                    levelFactory.CreateInPlace();
                }
                else {
                    // No launch values: the level field as set is used, and the tutorial flag is
                    // left as it is.
                    HiScorePanel.Visible = true;
                    HiScorePanel.SetVisible(true);
                    switch (level) {
                    case "Easy":
                        highScore = PlayerPrefs.GetInt("EasyScore", 0);
                        levelFactory.SetLevel(1);
                        break;
                    case "Medium":
                        highScore = PlayerPrefs.GetInt("MediumScore", 0);
                        levelFactory.SetLevel(5);
                        break;
                    case "Hard":
                        highScore = PlayerPrefs.GetInt("HardScore", 0);
                        levelFactory.SetLevel(10);
                        break;
                    }

                    if (highScore == 0) {
                        isHighScoreZero = true;
                    }
                    else {
                        isHighScoreZero = false;
                    }

                    HiScore.Text = highScore.ToString();
                    HiScoreShadow.Text = highScore.ToString();

                    levelFactory.CreateInPlace();
                }
            }
        }

        // Only live rounds freeze the screen orientation. A replay sets GetReadyTimer to 0, which
        // makes GetReadyGUI ease its panel out at once.
        if (!playingReplay) {
            OrientationChanger.SetFreeze(true);
        }
        else if (avatar != null) {
            avatar.GetReadyTimer = 0;
        }

        highScoreBroken = false;

        // Example: max 30 and min 10 give factor 20 and a cap of 30 for the speed ramp in
        // FixedUpdate.
        if (avatar != null) {
            maxFallingSpeed = avatar.MaxFallingSpeed;
            factor = avatar.MaxFallingSpeed - avatar.MinFallingSpeed;
        }

        firstUpdate = true;
        loading = false;
        // Records 1 under the Tutorial key every time a round starts.
        PlayerPrefs.SetInt("Tutorial", 1);
		Debug.Log ("End Start");
    }

    void OnGUI() {
        // While isDownloadingReplay is true, a full-screen LOADING... box covers the view.
        if (isDownloadingReplay) {
            GUI.Box(new Rect(0, 0, Screen.width, Screen.height), "LOADING...");
        }
    }

    /// <summary>
    /// Restores the device settings and saves the score. SaveCurrentScore uses the distance cached
    /// by FixedUpdate, so a round that never cached one offers 0, which does not beat a stored
    /// value of 0 or more.
    /// </summary>
    void OnDisable() {
        iPhoneKeyboard.autorotateToLandscapeRight = true;
        iPhoneKeyboard.autorotateToLandscapeLeft = true;

        SaveCurrentScore();
        instance = null;

        OrientationChanger.SetFreeze(false);

        Time.timeScale = 1;

        RateUs.SessionStart();
    }

	/// <summary>
	/// Each physics step waits until both the avatar and the head exist, then updates the best
	/// score, the speed cap and the death check, until loading is set.
	/// </summary>
	void FixedUpdate() {
        
        if (!loading) {
            if (firstUpdate) {
                // The Metal and ZombieFred avatars play an intro whose end callback switches to
                // the main metal track; every other avatar gets the normal music.
                if (currentAvatar == "Metal" || currentAvatar == "ZombieFred") {
                    SoundManager.PlayMusic((int)SndIdInGame.MUS_METAL_INTRO, OnMusicIntroStop);
                }
                else {
                    SoundManager.PlayMusic((int)SndIdInGame.SND_MUSIC);
                }
                SoundManager.PlaySound((int)SndIdInGame.SND_WINDLOOP);
                firstUpdate = false;
            }

            // An avatar found late gets the same setup as in Start, with GetReadyTimer also set to
            // 0.
            if (avatar == null) {
                avatar = FindObjectOfType(typeof(AvatarMovement)) as AvatarMovement;
                if (avatar != null) {
                    torso = avatar.Root;
                    avatar.GetReadyTimer = 0;
                    maxFallingSpeed = avatar.MaxFallingSpeed;
                    factor = avatar.MaxFallingSpeed - avatar.MinFallingSpeed;
                }
                else {
                    return;
                }
            }
            
            if (head == null) {
                var go = GameObject.Find("head");
                if (go != null)
                    head = go.GetComponent<MemberBehaviour>();
                if (head == null)
                    return;
            }

            // During the tutorial the distance is held at 0, so it neither raises the best score
            // nor gives a saved distance above 0.
            if (tutorialManager != null && tutorialManager.Tutorial) {
                avatar.Meters = 0;
            }

            // Example: stored best 120 and the avatar at 121.4 m give 121 > 120. The sound plays
            // once, and the display follows the distance from then on.
            if (!playingReplay && highScore < (int)avatar.Meters) {
                if (!highScoreBroken && !(isHighScoreZero)) {
                    SoundManager.PlaySound((int)SndIdInGame.SND_ACHIEVEMENT);
                    highScoreBroken = true;
                }
                highScore = (int)avatar.Meters;
                HiScore.Text = highScore.ToString();
                HiScoreShadow.Text = highScore.ToString();
            }

            // The cap grows linearly with level progress. Example: min 10, max 30 gives factor 20,
            // and at CurrentLevel 5 of LevelsCount 10 the cap is 10 + 20*5/10 = 20. Once
            // CurrentLevel reaches LevelsCount, the cap stays at the original 30. factor is a
            // float, so the division does not truncate.
            avatar.MaxFallingSpeed = Mathf.Min(avatar.MinFallingSpeed + factor * levelFactory.CurrentLevel / levelFactory.LevelsCount, maxFallingSpeed);

            // This is cached for SaveCurrentScore, which runs from OnDisable. A replay's distance
            // is no score, so it is cached only in a live round.
            if (!playingReplay)
                meters = (int)avatar.Meters;

            // A fall counts only when the torso's height truncates to a lower whole number. With
            // lastPosY 0, y -0.5 truncates to 0 and does not count, while y -1.2 truncates to -1
            // and resets the fall clock.
            if ((int) lastPosY > (int) torso.transform.position.y) {
			    lastFallTime = Time.time;
                lastPosY = torso.transform.position.y;
            }

            // After 2 seconds with no counted fall, each step's time is added to deadTimer, and a
            // live non-tutorial round ends when it reaches WaitUntilDead. Otherwise the timer
            // resets to 0.
            if (Time.time - lastFallTime > 2 && !playingReplay && !tutorialManager.Tutorial) {
                deadTimer += Time.fixedDeltaTime;
                if (deadTimer >= WaitUntilDead) {
                    // Setting loading stops all later steps, so the results are pushed and the
                    // load requested only once; deadTimer is held at its limit.
                    loading = true;
                    deadTimer = WaitUntilDead;

                    if (Application.platform != RuntimePlatform.WindowsWebPlayer && Application.platform != RuntimePlatform.OSXWebPlayer)
                        replayManager.SaveInDocument("currentreplay.replay");

                    // Results go to the GameOver scene in this order: distance, fractures,
                    // amputations, level, avatar.
                    paramMgr.Push((int) avatar.Meters);
                    paramMgr.Push(Stats.Instance.Fractures);
                    paramMgr.Push(Stats.Instance.Amputations);
                    paramMgr.Push(level);
                    paramMgr.Push(currentAvatar);

                    loader.LoadScene("GameOver", false);
                }
            }
            else {
                deadTimer = 0;
                // Once a replay has finished playing, the avatar is made kinematic.
                if (playingReplay && !replayManager.Playing) {
                    avatar.SetKinematic(true);
                }
            }

            // A head with no energy left flags the end of the game on both the avatar and the
            // level factory; KOGUI reacts to the level factory's flag.
            if (head.Energy == 0) {
                avatar.EndGame = true;
                levelFactory.EndGame = true;
            }
        }
    }

    private static GameLogic instance = null;
    /// <summary>
    /// Returns the object set in Awake. When none is set, for example after OnDisable cleared it,
    /// it searches the scene and returns null if no GameLogic exists.
    /// </summary>
    public static GameLogic Instance {
        get {
            if (instance == null) {
                instance = FindObjectOfType(typeof(GameLogic)) as GameLogic;
            }

            return instance;
        }
    }

    /// <summary>
    /// Distance of the current live round, cached each step for SaveCurrentScore.
    /// </summary>
    private int meters;
    /// <summary>
    /// Torso height at the last counted fall; it starts at 0.
    /// </summary>
    private float lastPosY = 0;
    private float lastFallTime = 0;
    /// <summary>
    /// Stores meters as the level's best only when it is greater than the stored value. On iPhone
    /// and Android it also passes meters to SolnoLio.ReportScore under a per-level key, whether or
    /// not it is higher. An unknown level does nothing.
    /// </summary>
    public void SaveCurrentScore() {
        switch (level) {
        case "Easy":
                int last = PlayerPrefs.GetInt("EasyScore", 0);
                if (last < meters) {
                    PlayerPrefs.SetInt("EasyScore", meters);
                }
                if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
                    SolnoLio.ReportScore("easyscore", meters);
                }
            break;
        case "Medium":
                last = PlayerPrefs.GetInt("MediumScore", 0);
            if (last < meters) {
                PlayerPrefs.SetInt("MediumScore", meters);
            }
                if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
                    SolnoLio.ReportScore("mediumscore", meters);
                }
            break;
        case "Hard":
                last = PlayerPrefs.GetInt("HardScore", 0);
            if (last < meters) {
                PlayerPrefs.SetInt("HardScore", meters);
            }
                if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
                    SolnoLio.ReportScore("hardscore", meters);
                }
            break;
        }
    }

    /// <summary>
    /// End callback of the metal intro, which chains into the main metal track.
    /// </summary>
    private void OnMusicIntroStop() {
        SoundManager.PlayMusic((int)SndIdInGame.MUS_METAL);
    }
}
