using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// The engine's part for the InGame level, the GameOver level it leads to and the LoadingScreen between levels, as
/// their scenes would hold them (scenes are not written). Use:
///   InGameLevel level = InGameLevel.Register();  // prefabs, a kept SceneParamsManager, Host.Level for the 4 levels
///   level.Play("Medium", "Fred", false);         // PlayGameButton's pushes (tutorial, level, avatar, "Play"), InGame
///   level.Replay("currentreplay.replay");        // "Load Replay" (with a level: "View Replay" of it), InGame
///   Host.Run(3f); InGameLevel.Tap(level.Pause);  // frames; a GUI3D button tapped through the level's GUI3DManager
///   InGameLevel.Quit();                          // in the test's Dispose: OnDisable all round, per-run statics reset
/// Register(inGame, gameOver) runs the actions at the end of those levels' builds, to put more in them (buttons under
/// ReplayPanel..., Page). The fields are the objects of the level built last; Avatar and Part(name) find the spawned
/// avatar; ActiveBlocks the shaft blocks in play. GameLogic is built first, so its Awake spawns the avatar before the
/// other scripts wake (LevelFactory, the block pools' obstacles find it in Awake); the pause panel comes before the
/// pause button, so Escape reaches ResumeGameButton before PauseButton. GUI3D objects are 80 x 40 pixels, panels at
/// the screen's centre (800 x 480), buttons: Pause (40, 440), Resume (400, 300), BackToMenu (400, 200), Retry
/// (400, 100), PlayAgain (700, 40).
/// Inspector values chosen: MetersFactor 1 (a unit a metre), falling speeds 20 to 60 (cap at level 1: 24, 5: 40,
/// 10: 60), two rubbish; blocks 10 apart, 5 in play, a level every 100 m, no relocation; Types Empty
/// (0), Floor (1) with a child collider tagged "Floor", Grid (2), "obstacle" with a Stake (3, every level's list); two
/// F-R-E-D items; decal pools of 4.
/// The avatar prefab "Fred": AvatarMovement on the root, torso1 (IsRoot, no joint) under it, the ten other parts under
/// torso1, each with MemberBehaviour, Rigidbody, BoxCollider, MeshRenderer, the Wund emitter prefab and a
/// CharacterJoint to the part it hangs from. No physics solver: only torso1 has gravity, the others ride on it (as the
/// joints would hold them); collisions, triggers, joint breaks and stopping the fall are the test's to deliver.
/// </summary>
public class InGameLevel
{
	public static readonly string[] Parts = { "torso1", "torso2", "head", "leftarm1", "leftarm2", "rightarm1", "rightarm2", "leftleg1", "leftleg2", "rightleg1", "rightleg2" };
	static readonly int[] JoinedTo = { -1, 0, 1, 1, 3, 1, 5, 0, 7, 0, 9 };

	public GameObject AvatarPrefab, Wund, Splat, Item;
	public GameObject[] Blocks;
	public SceneParamsManager Params;
	// InGame
	public GameLogic Logic;
	public LevelFactory Factory;
	public ItemManager Items;
	public ReplayManager ReplayManager;
	public TutorialManager Tutorial;
	public Stats Stats;
	public GlobalDispatcher Dispatcher;
	public AchievementsManager Achievements;
	public SceneLoader Loader;
	public Follow Camera;
	public GUI3DManager Gui;
	public GUI3DPanel HiScorePanel, PauseButtonPanel, PausePanel, KOPanel, LettersPanel, PopupPanel;
	public GUI3DPanel ReplayPanel, ReplayPanelWithoutSave, ReplayIconsPanel, ReplayIconsPanelWithoutSave;
	public GUI3DText Score, HiScore, PopupTitle;
	public PauseButton Pause;
	public ResumeGameButton Resume;
	public BackToMenuButton BackToMenu;
	public ResetGameButton Retry;
	public AchievementPopup Popup;
	// GameOver
	public NewspaperManager Newspaper;
	public GUI3DText Title, TotalMeters, Meters, Fractures, Amputations, Liters, Dollars;
	public GUI3DPanel Page;
	public PlayAgainButton PlayAgain;

	public AvatarMovement Avatar { get { return (AvatarMovement)UnityEngine.Object.FindObjectOfType(typeof(AvatarMovement)); } }
	public MemberBehaviour Part(string name) { return GameObject.Find(name).GetComponent<MemberBehaviour>(); }
	/// <summary>The shaft blocks in play (active block instances), highest first.</summary>
	public GameObject[] ActiveBlocks
	{
		get { return Blocks.SelectMany(b => GameObject.FindObjectsOfType(typeof(Transform)).Cast<Transform>().Where(t => t.name == b.name + "(Clone)"))
			.Select(t => t.gameObject).OrderByDescending(g => g.transform.position.y).ToArray(); }
	}

	public static InGameLevel Register(Action<InGameLevel> inGame = null, Action<InGameLevel> gameOver = null)
	{
		InGameLevel l = new InGameLevel();
		l.Prefabs();
		Host.Build(() => l.Params = new GameObject("SceneParams").AddComponent<SceneParamsManager>());
		Action build = () => { l.BuildInGame(); if (inGame != null) inGame(l); l.ShelveReplayPanels(); };
		Host.Level("InGame", build);
		// The web build's level: the same scene, its GameLogic set to play ReplayInfo.data (playingReplay).
		Host.Level("InGameReplay", () => { build(); l.Logic.playingReplay = true; });
		Host.Level("GameOver", () => { l.BuildGameOver(); if (gameOver != null) gameOver(l); });
		Host.Level("LoadingScreen", () => { new GameObject("Loader").AddComponent<LoaderProxy>(); new GameObject("Panel").AddComponent<GUI3DPanel>(); });
		return l;
	}

	/// <summary>A round as PlayGameButton starts it: tutorial flag, level, avatar and "Play" pushed, then InGame.</summary>
	public void Play(string level = "Easy", string avatar = "Fred", bool tutorial = false)
	{
		Params.Push(tutorial); Params.Push(level); Params.Push(avatar); Params.Push("Play");
		Host.Load("InGame");
	}

	/// <summary>A saved replay played in InGame: "Load Replay", or "View Replay" when a level is given.</summary>
	public void Replay(string file, string level = null)
	{
		Params.Push(file);
		if (level != null) Params.Push(level);
		Params.Push(level == null ? "Load Replay" : "View Replay");
		Host.Load("InGame");
	}

	/// <summary>Taps a GUI3D object: the pointer down on its centre for a frame, lifted the next.</summary>
	public static void Tap(Component c)
	{
		Host.SetPointer(c.transform.position, true); Host.Frame();
		Host.SetPointer(c.transform.position, false); Host.Frame();
	}

	/// <summary>Ends the run as the app's end would: the level's scripts are disabled, the per-run statics start afresh.</summary>
	public static void Quit()
	{
		Host.Load("Quit");
		typeof(RateUs).GetField("sessionStarted", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, false);
	}

	void Prefabs()
	{
		Wund = Host.Prefab("Wund", w => w.AddComponent<ParticleEmitter>());
		Splat = Host.Prefab("Splat", s => { s.AddComponent<MeshRenderer>(); s.AddComponent<BloodBehaviour>(); s.AddComponent<SplatBehaviour>(); s.AddComponent<MeshFilter>(); });
		GameObject crater = Host.Prefab("Crater", null), rubbish = Host.Prefab("Rubbish", r => r.AddComponent<BoxCollider>());
		AvatarPrefab = Host.Prefab("Fred", root =>
		{
			MemberBehaviour[] m = new MemberBehaviour[Parts.Length];
			for (int i = 0; i < m.Length; i++)
			{
				GameObject p = new GameObject(Parts[i]);
				p.transform.parent = i == 0 ? root.transform : m[0].transform;
				p.AddComponent<BoxCollider>();
				p.AddComponent<Rigidbody>().useGravity = i == 0;
				m[i] = p.AddComponent<MemberBehaviour>();
				m[i].IsRoot = i == 0;
				m[i].Wund = Wund;
				m[i].memberRenderer = p.AddComponent<MeshRenderer>();
				if (i > 0) p.AddComponent<CharacterJoint>().connectedBody = m[JoinedTo[i]].rigidbody;
			}
			AvatarMovement a = root.AddComponent<AvatarMovement>();
			a.Root = m[0].rigidbody;
			a.Crater = crater;
			a.Rubbish = new[] { rubbish };
			a.RubbishCount = 2;
			a.MetersFactor = 1f;
			a.MinFallingSpeed = 20f;
			a.MaxFallingSpeed = 60f;
		});
		Blocks = new[] { "Empty", "Floor", "Grid", "obstacle" }.Select(n => Host.Prefab(n, b =>
		{
			b.AddComponent<BoxCollider>();
			b.AddComponent<MeshRenderer>().tag = "Material1";
			if (n == "Floor") new GameObject("Ground") { tag = "Floor" }.AddComponent<BoxCollider>().transform.parent = b.transform;
			if (n != "obstacle") return;
			GameObject s = new GameObject("Stake") { tag = "Stake" };
			s.transform.parent = b.transform;
			s.AddComponent<BoxCollider>();
			s.AddComponent<Rigidbody>().isKinematic = true;
			s.AddComponent<Stake>();
		})).ToArray();
		Item = Host.Prefab("Item", i =>
		{
			i.tag = "Item";
			i.AddComponent<SphereCollider>().isTrigger = true;
			i.AddComponent<MeshRenderer>();
			i.AddComponent<Light>();
			i.AddComponent<FredItem>().Materials = new[] { new Material(), new Material(), new Material(), new Material() };
		});
	}

	static T Make<T>(string name, Component parent = null, float x = 400f, float y = 240f) where T : Component
	{
		T c = new GameObject(name).AddComponent<T>();
		if (parent != null) c.transform.parent = parent.transform;
		c.transform.position = new Vector3(x, y, 0f);
		if (c is GUI3DObject && !(c is GUI3DPanel)) c.transform.localScale = new Vector3(80f, 40f, 1f);
		return c;
	}

	static GUI3DPanel Hidden(string name, Component parent)
	{
		GUI3DPanel p = Make<GUI3DPanel>(name, parent);
		p.Visible = p.CheckEvents = false;
		return p;
	}

	/// <summary>
	/// The replay panels (and what is put under them) as the scene keeps them: Visible but with their renderers off
	/// and no events, since GameLogic shows them by SetVisible and CheckEvents alone.
	/// </summary>
	void ShelveReplayPanels()
	{
		foreach (GUI3DPanel p in new[] { ReplayPanel, ReplayPanelWithoutSave, ReplayIconsPanel, ReplayIconsPanelWithoutSave })
		{
			p.Visible = true;
			p.SetVisible(false);
		}
	}

	void Common()
	{
		Loader = Make<SceneLoader>("SceneLoader");
		Loader.gameObject.AddComponent<CameraFade>();
		Gui = Make<GUI3DManager>("GUI");
	}

	void BuildInGame()
	{
		Logic = Make<GameLogic>("GameLogic");
		Logic.Avatars = new[] { "Fred" };
		Logic.AvatarPrefabs = new[] { AvatarPrefab };
		new GameObject("Sounds").AddComponent<SoundListInGame>();
		new GameObject("RandomTable").AddComponent<RandomTable>();
		Dispatcher = Make<GlobalDispatcher>("GlobalDispatcher");
		Stats = Make<Stats>("Stats");
		Achievements = Make<AchievementsManager>("Achievements");
		Common();
		Camera = Make<Follow>("Main Camera");
		Camera.tag = "MainCamera";
		Camera.gameObject.AddComponent<Camera>();
		foreach (string n in new[] { "BigSplatFactory", "DecalsFactory", "BloodCamera" })
		{
			DecalsFactory d = Make<DecalsFactory>(n);
			d.Type = Splat;
			d.Count = 4;
		}
		ReplayManager = Make<ReplayManager>("ReplayManager");
		ReplayManager.MainCamera = Camera.gameObject;
		Factory = Make<LevelFactory>("LevelFactory");
		Items = Factory.gameObject.AddComponent<ItemManager>();
		Items.Types = new[] { Item };
		Items.CountPerTypes = new[] { 2 };
		Factory.MainCamera = Camera.gameObject;
		Factory.Types = Blocks;
		Factory.CountsPerType = Factory.CommonBlocksTypes = new int[0];
		Factory.EmptyBlocksTypes = new[] { 0 };
		Factory.FloorType = 1;
		Factory.GridType = 2;
		Factory.BlocksTypesLevel1 = Factory.BlocksTypesLevel2 = Factory.BlocksTypesLevel3 = Factory.BlocksTypesLevel4 = Factory.BlocksTypesLevel5 =
			Factory.BlocksTypesLevel6 = Factory.BlocksTypesLevel7 = Factory.BlocksTypesLevel8 = Factory.BlocksTypesLevel9 = Factory.BlocksTypesLevel10 = new[] { 3 };
		Factory.MetersPerLevel = 100;
		Factory.DistanceBeforeRelocate = 1e6f;

		// The pause panel comes before the pause button: Escape is then read by ResumeGameButton before PauseButton.
		PausePanel = Hidden("PausePanel", Gui);
		Resume = Make<ResumeGameButton>("Resume", PausePanel, 400f, 300f);
		BackToMenu = Make<BackToMenuButton>("BackToMenu", PausePanel, 400f, 200f);
		Retry = Make<ResetGameButton>("Retry", PausePanel, 400f, 100f);
		Resume.PauseScreen = PausePanel;
		PauseButtonPanel = Make<GUI3DPanel>("PauseButtonPanel", Gui);
		Pause = Make<PauseButton>("Pause", PauseButtonPanel, 40f, 440f);
		Pause.PauseScreen = PausePanel;
		HiScorePanel = Make<GUI3DPanel>("HiScorePanel", Gui);
		Logic.HiScore = HiScore = Make<GUI3DText>("HiScore", HiScorePanel);
		Logic.HiScoreShadow = Make<GUI3DText>("HiScoreShadow", HiScorePanel);
		Score = Make<GUI3DText>("Score", HiScorePanel);
		Score.gameObject.AddComponent<ScoreGUI>();
		KOPanel = Hidden("KO", Gui);
		KOPanel.gameObject.AddComponent<KOGUI>();
		Logic.HiScorePanel = HiScorePanel;
		Logic.PauseButtonPanel = PauseButtonPanel;
		Logic.ReplayPanel = ReplayPanel = Hidden("ReplayPanel", Gui);
		Logic.ReplayPanelWithoutSave = ReplayPanelWithoutSave = Hidden("ReplayPanelWithoutSave", Gui);
		Logic.ReplayIconsPanel = ReplayIconsPanel = Hidden("ReplayIconsPanel", Gui);
		Logic.ReplayIconsPanelWithoutSave = ReplayIconsPanelWithoutSave = Hidden("ReplayIconsPanelWithoutSave", Gui);

		PopupPanel = Hidden("AchievementPopup", Gui);
		Popup = PopupPanel.gameObject.AddComponent<AchievementPopup>();
		PopupTitle = Make<GUI3DText>("Title", PopupPanel);
		Popup.Icon = Make<GUI3DObject>("Icon", PopupPanel);
		LettersPanel = Hidden("Letters", Gui);
		LettersGUI letters = LettersPanel.gameObject.AddComponent<LettersGUI>();
		letters.F = Make<GUI3DObject>("F", LettersPanel);
		letters.R = Make<GUI3DObject>("R", LettersPanel);
		letters.E = Make<GUI3DObject>("E", LettersPanel);
		letters.D = Make<GUI3DObject>("D", LettersPanel);
		letters.AchievementsPanel = PopupPanel;

		Tutorial = Make<TutorialManager>("Tutorial");
		Tutorial.Background = Make<GUI3DPanel>("TutorialBackground", Gui);
		Tutorial.Steps = Enumerable.Range(1, 6).Select(i => Make<GUI3DPanel>("Step" + i, Gui)).ToArray();
	}

	void BuildGameOver()
	{
		new GameObject("Sounds").AddComponent<SoundListGameOver>();
		Common();
		GUI3DPanel page = Page = Make<GUI3DPanel>("Page", Gui);
		PlayAgain = Make<PlayAgainButton>("PlayAgain", page, 700f, 40f);
		Newspaper = Make<NewspaperManager>("Newspaper");
		Newspaper.Title = Title = Make<GUI3DText>("Title", page);
		Newspaper.SubTitle = Make<GUI3DText>("SubTitle", page);
		Newspaper.PicComment = Make<GUI3DText>("PicComment", page);
		Newspaper.TotalMeters = TotalMeters = Make<GUI3DText>("TotalMeters", page);
		Newspaper.Picture = Make<GUI3DObject>("Picture", page);
		Newspaper.FredMeters = Meters = Make<GUI3DText>("Meters", page);
		Newspaper.FredFractures = Fractures = Make<GUI3DText>("Fractures", page);
		Newspaper.FredAmputations = Amputations = Make<GUI3DText>("Amputations", page);
		Newspaper.FredLiters = Liters = Make<GUI3DText>("Liters", page);
		Newspaper.FredDollars = Dollars = Make<GUI3DText>("Dollars", page);
		Newspaper.Titles = new[] { "FRED FALLS DOWN A SHAFT" };
		Newspaper.Subtitles = new[] { "Doctors puzzled" };
		Newspaper.PicComments = new[] { "Fred, before" };
		Newspaper.TotalMetersTxt = "[meters] m";
		Newspaper.FredKorContent = Newspaper.DummyKorContent = new GUI3DObject[0];
		Newspaper.FredKorText = Newspaper.DummyKorText = new GUI3DText[0];
	}
}
