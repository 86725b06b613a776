/*
 * Tests recording and playback of rounds in the InGame level. The constructor registers
 * InGameLevel with callbacks that add the replay and save buttons and the view-replay button
 * whenever the level is built, and stores them in fields. Round plays a scripted fall up to
 * GameOver and returns the recorded file as Base64, which tests then view, save to slots, delete
 * from the list or reload, comparing torso height, head energy, active blocks and file bytes.
 * iterations must be set before a round is played for the build callback to pass it to the
 * ReplayManager. Dispose quits the level and restarts billing.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class ReplayTests : GameTest
{
	readonly InGameLevel level;
	PlayPauseButton play;
	StartStopReplayButton startStop;
	SaveReplayButton save;
	SaveSlotButton slot;
	CancelSaveButton cancel;
	GUI3DPanel savePanel, sure;
	ViewReplayButton view;
	GUI3DManager list;
	YesRemoveButton yes;
	NoRemoveButton no;
	int iterations; // when set, the ReplayManager's MaxIterations for the rounds played after

	public ReplayTests()
	{
		// The first callback equips the replay panels and save panel. The second puts the
		// view-replay button under PlayAgain's parent.
		level = InGameLevel.Register(l =>
		{
			play = Item<PlayPauseButton>(l.ReplayPanel, 100f, 50f);
			play.PlayPauseButtonText = Make<GUI3DText>("PlayText");
			save = Item<SaveReplayButton>(l.ReplayPanel, 300f, 50f);
			savePanel = Make<GUI3DPanel>("SavePanel");
			savePanel.transform.parent = l.Gui.transform;
			savePanel.Visible = savePanel.CheckEvents = false;
			slot = Item<SaveSlotButton>(savePanel, 300f, 300f);
			slot.SlotId = 1;
			cancel = Item<CancelSaveButton>(savePanel, 500f, 300f);
			save.SavePanel = slot.SavePanel = cancel.SavePanel = savePanel;
			save.ReplayPanel = slot.ReplayPanel = cancel.ReplayPanel = l.ReplayPanel;
			startStop = Item<StartStopReplayButton>(l.ReplayPanelWithoutSave, 100f, 50f);
			startStop.PlayPauseButtonText = Make<GUI3DText>("StartStopText");
			// Zero keeps the ReplayManager's own limit.
			if (iterations > 0) l.ReplayManager.MaxIterations = iterations;
		}, l => view = Item<ViewReplayButton>(l.PlayAgain.transform.parent, 100f, 40f));
	}

	public override void Dispose() { InGameLevel.Quit(); SolnoLioTests.Restart(); base.Dispose(); }

	static string Document(string name) { return Path.Combine(Application.persistentDataPath, name); }
	static bool Shown(Component c) { return c.renderer.enabled; }
	/// <summary>
	/// Lists each active block with its height, so two states can be compared as text.
	/// </summary>
	string Blocks() { return string.Join(",", level.ActiveBlocks.Select(b => b.name + "@" + b.transform.position.y)); }
	float TorsoY { get { return level.Avatar.Root.transform.position.y; } }

	/// <summary>
	/// A round of the level given: 2 s of fall, a knock on the head (energy 90), 1 s more, then the torso held still
	/// (held is then called) until GameOver has shown its page. Gives GameLogic's currentreplay.replay in Base64.
	/// </summary>
	internal static string Round(InGameLevel level, string difficulty = "Easy", System.Action held = null)
	{
		level.Play(difficulty);
		Host.Run(2f);
		// The head hits the first active block with a relative velocity of 20 upwards; the tests
		// then read head energy 90.
		Host.Collide(level.Part("head").gameObject, level.ActiveBlocks[0].collider, Vector3.zero, Vector3.up, new Vector3(0f, 20f, 0f));
		Host.Run(1f);
		// Holding the torso still is what lets the round end and reach GameOver.
		level.Avatar.Root.isKinematic = true;
		level.Avatar.Root.velocity = Vector3.zero;
		if (held != null) held();
		Assert.True(Host.RunUntil(() => Application.loadedLevelName == "GameOver", 250));
		// One more frame passes before the replay file is read.
		Host.Frame();
		return System.Convert.ToBase64String(File.ReadAllBytes(Document("currentreplay.replay")));
	}

	static bool Loaded(string name) { return Host.RunUntil(() => Application.loadedLevelName == name, 100); }

	[Fact]
	public void ARoundIsRecordedAndViewReplayPlaysItOnTheRebuiltShaftStopsPlaysAgainAndEndsFrozen()
	{
		// The torso height and blocks at the moment of holding become the expected final state of
		// playback.
		float end = 0f;
		string endBlocks = null;
		Round(level, held: () => { end = TorsoY; endBlocks = Blocks(); });
		Tap(view);
		Assert.True(Loaded("InGame"));
		Host.Frame();
		Assert.True(Shown(level.ReplayPanel) && level.ReplayPanel.CheckEvents && Shown(play));
		// Playback starts on the rebuilt shaft: torso at 0 and first block at 10.
		Assert.Equal(new[] { 0f, 10f }, new[] { TorsoY, level.ActiveBlocks[0].transform.position.y });
		Tap(play);
		Host.Run(2.5f);
		// The first tap plays. After 2.5 s the torso is below -20 and the head has taken its
		// knock.
		Assert.True(TorsoY < -20f && level.Part("head").Energy == 90f);
		Tap(play);
		// The second tap stops and rewinds: torso back at 0, energy 100 and label Start.
		Assert.Equal(new object[] { 0f, 100f, "Start" }, new object[] { TorsoY, level.Part("head").Energy, play.PlayPauseButtonText.Text });
		Tap(play);
		Assert.True(Host.RunUntil(() => !level.ReplayManager.Playing, 600));
		Host.Run(1f);
		// The third tap plays to the end, which must match the recorded hold within 0.1, frozen,
		// with the same blocks.
		Assert.Equal(end, TorsoY, 0.1);
		Assert.True(level.Avatar.Root.isKinematic && level.Part("head").Energy == 90f);
		Assert.Equal(endBlocks, Blocks());
		Assert.Equal("InGame", Application.loadedLevelName);
	}

	/// <summary>The replay list opened directly: slots 0 and 1 (ReplayLoaderGUI) and AreYouSurePanel.</summary>
	LoadSlotButton[] Slots()
	{
		// The replay list is built by hand in a Replays level. The slot fields are numbered 0 and
		// 1, and yes and no share the list as controls.
		LoadSlotButton[] slots = null;
		Host.Load("Replays");
		Host.Build(() =>
		{
			GUI3DPanel panel = Panel("ReplayLoaderGUI", out list);
			slots = new[] { 0, 1 }.Select(i => { LoadSlotButton b = Item<LoadSlotButton>(panel, 200f + 200f * i, 240f); b.SlotId = i; return b; }).ToArray();
			sure = Panel("AreYouSure", out GUI3DManager popup);
			sure.Visible = sure.CheckEvents = false;
			yes = Item<YesRemoveButton>(sure, 300f, 100f);
			no = Item<NoRemoveButton>(sure, 500f, 100f);
			yes.AreYouSurePanel = no.AreYouSurePanel = sure;
			yes.Controls = no.Controls = list;
		});
		Host.Frame();
		return slots;
	}

	[Fact]
	public void SaveWritesTheReplayShownToItsSlotCancelClosesThePanelAndTheListPlaysTheSlotWithoutSave()
	{
		Round(level);
		level.Replay("currentreplay.replay", "Easy");
		Host.Frame();
		Tap(save);
		// Save opens the slot panel and blocks the replay panel; Cancel reverses that without
		// writing a file.
		Assert.True(Shown(savePanel) && savePanel.CheckEvents && !level.ReplayPanel.CheckEvents);
		Tap(cancel);
		Assert.False(Shown(savePanel) || savePanel.CheckEvents);
		Assert.True(level.ReplayPanel.CheckEvents);
		Assert.False(File.Exists(Document("slot1.replay")));
		Tap(save);
		Tap(slot);
		Assert.True(File.Exists(Document("slot1.replay")) && !Shown(savePanel) && level.ReplayPanel.CheckEvents);

		LoadSlotButton[] slots = Slots();
		// Slot 0 has no file and stays hidden; slot 1 was just saved and shows.
		Assert.Equal(new[] { false, true }, slots.Select(Shown));
		Tap(slots[1]);
		Assert.True(Loaded("LoadingScreen") && Loaded("InGame"));
		Host.Frame();
		// A slot replay gets the panel without Save. Start/Stop plays it, then stops and rewinds
		// it to 0.
		Assert.True(Shown(level.ReplayPanelWithoutSave) && level.ReplayPanelWithoutSave.CheckEvents && !level.ReplayPanel.CheckEvents);
		Tap(startStop);
		Host.Run(1f);
		Assert.True(level.ReplayManager.Playing && TorsoY < -5f);
		Assert.Equal("Stop Replay", startStop.PlayPauseButtonText.Text);
		Tap(startStop);
		Assert.Equal(new object[] { false, 0f, "Start Replay" }, new object[] { level.ReplayManager.Playing, TorsoY, startStop.PlayPauseButtonText.Text });
	}

	[Fact]
	public void HoldingASlotForASecondAsksFirstNoKeepsItAndYesDeletesItsFileAndHidesIt()
	{
		// An empty slot file is enough for slot 0 to show in the list.
		Directory.CreateDirectory(Application.persistentDataPath);
		File.WriteAllText(Document("slot0.replay"), "");
		LoadSlotButton slot0 = Slots()[0];
		for (int i = 0; i < 2; i++)
		{
			// Holding for 1.1 s opens the confirmation. Releasing and waiting 1.5 s must not load
			// the replay.
			Host.SetPointer(slot0.transform.position, true);
			Host.Run(1.1f);
			Assert.True(Shown(sure) && sure.CheckEvents && !list.CheckEvents);
			Host.SetPointer(slot0.transform.position, false);
			Host.Run(1.5f);
			Assert.Equal("Replays", Application.loadedLevelName);
			// The first pass answers No and the second Yes. Either answer closes the confirmation
			// and leaves no params pushed.
			Tap(i == 0 ? (Component)no : yes);
			Assert.False(Shown(sure) || sure.CheckEvents);
			Assert.True(list.CheckEvents && level.Params.IsEmpty);
			// After No the file and slot remain; after Yes both are gone and the slot is inactive.
			Assert.Equal(i == 0, File.Exists(Document("slot0.replay")) && Shown(slot0));
		}
		Assert.False(slot0.buttonActive);
	}

	[Fact]
	public void AFileOfAnotherMagicOrANewerVersionIsRefusedAndASavedReplayLoadsBackToTheSameBlocksSeedAvatarAndFrames()
	{
		level.Play();
		Host.Run(1f);
		ReplayManager replays = level.ReplayManager;
		Assert.True(replays.SaveInDocument("saved.replay"));
		// Each header is magic, version and then an avatar name. XYZ fails the magic and DDL 0.3
		// is a newer version; both are refused, and reading the avatar gives Fred instead of the
		// file's name.
		foreach (string[] header in new[] { new[] { "XYZ", "0.2" }, new[] { "DDL", "0.3" } })
		{
			using (BinaryWriter w = new BinaryWriter(File.Create(Document("other.replay"))))
				foreach (string field in header.Concat(new[] { "Metal" })) w.Write(field);
			Assert.False(replays.LoadFromDocument("other.replay"));
			Assert.Equal("Fred", replays.GetAvatarFromDocument("other.replay"));
		}
		UnityEngine.Random.seed = 7; // the new round's seed: the file's must come back
		level.Play();
		Host.Frame();
		replays = level.ReplayManager;
		// A wrong avatar is set so that the load must restore the saved one.
		level.Logic.currentAvatar = "Nobody";
		Assert.True(replays.LoadFromDocument("saved.replay"));
		Assert.Equal("Fred", level.Logic.currentAvatar);
		replays.SaveInDocument("again.replay");
		// Saving again right after the load must give the same bytes.
		Assert.Equal(File.ReadAllBytes(Document("saved.replay")), File.ReadAllBytes(Document("again.replay")));
	}

	[Fact]
	public void AReplayViewedToItsEndLeavesTheBestScoreAsItWas()
	{
		Round(level);
		// A best score of 1 is below the replayed distance, so a replay that counted its metres
		// would raise it.
		PlayerPrefs.SetInt("EasyScore", 1);
		Tap(view);
		Assert.True(Loaded("InGame"));
		Tap(play);
		Assert.True(Host.RunUntil(() => !level.ReplayManager.Playing, 600));
		Assert.True(level.Avatar.Meters > 20f);
		InGameLevel.Quit();
		Assert.Equal(1, PlayerPrefs.GetInt("EasyScore", 0));
	}

	/// <summary>Each fixed step after the replay manager's, whether the part's joint is gone and whether it reads broken.</summary>
	class Steps : MonoBehaviour
	{
		public MemberBehaviour Part;
		public System.Collections.Generic.List<string> Log = new System.Collections.Generic.List<string>();
		void FixedUpdate() { Log.Add((Part.Joint == null ? "gone" : "joint") + (Part.IsJointBroke ? " broken" : "")); }
	}

	[Fact]
	public void JointsBrokenInOneFrameAreBothDestroyedInPlaybackOneStepBeforeTheFrameThatReadsThemBroken()
	{
		Round(level, held: () => { Host.BreakJoint(level.Part("leftarm1").Joint, 0f); Host.BreakJoint(level.Part("leftarm2").Joint, 0f); });
		Tap(view);
		Assert.True(Loaded("InGame"));
		Host.Frame();
		Steps steps = Make<Steps>("Steps");
		steps.Part = level.Part("leftarm1");
		Tap(play);
		Assert.True(Host.RunUntil(() => !level.ReplayManager.Playing, 600));
		Assert.True(level.Part("leftarm1").Joint == null && level.Part("leftarm2").Joint == null);
		// From the first "gone" entry, the next two show the joint destroyed one step before it
		// reads broken.
		Assert.Equal(new[] { "gone", "gone broken" }, steps.Log.Skip(steps.Log.IndexOf("gone")).Take(2));
	}

	[Fact]
	public void AfterAShorterReplayIsLoadedTheLastRoundsReplayStillReadsBackWhole()
	{
		// Loading a shorter replay must not cut the last round's replay, which is still read back
		// whole.
		string current = Round(level);
		level.Play();
		Host.Run(0.5f);
		level.ReplayManager.SaveInDocument("short.replay");
		level.Replay("short.replay");
		Host.Frame();
		Assert.Equal(current, level.ReplayManager.GetReplayString());
	}

	[Fact]
	public void RecordingStartedAgainAfterTheBufferWrappedPlaysOnlyWhatItRecorded()
	{
		// A 30-iteration limit makes the 2 s of play wrap the buffer before recording restarts.
		iterations = 30;
		level.Play();
		Host.Run(2f);
		ReplayManager replays = level.ReplayManager;
		replays.StartRecording();
		Host.Run(0.1f);
		// After 0.1 s of new recording, playback ends within 0.2 s instead of running on into
		// older frames.
		replays.Play();
		Host.Run(0.2f);
		Assert.False(replays.Playing);
	}

	[Fact]
	public void AvatarObjectsSetAgainReplaceTheOldOnesAndTheRoundStillSavesAndLoads()
	{
		level.Play();
		Host.Run(0.5f);
		ReplayManager replays = level.ReplayManager;
		// Setting the avatar objects again mid-round must still leave a replay that saves and
		// loads.
		replays.SetAvatarObjects();
		Host.Run(0.5f);
		Assert.True(replays.SaveInDocument("again.replay") && replays.LoadFromDocument("again.replay"));
	}
}
