/*
 * Drives whole rounds of the game through the scripted Host. Each test builds the in-game scene
 * through InGameLevel, advances simulated frames or seconds, and pushes the avatar around with
 * collisions, triggers, kinematic holds and broken joints. It then checks the HUD texts, saved
 * prefs, playing sounds and the scene that loads next. The constructor registers the level, and
 * Dispose quits it and restarts the service statics, so each test begins with a new round and a
 * logged-out scores service. Round results reach the game-over scene through level.Params, which
 * the assertions read back in reverse push order.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Loader;
using UnityEngine;
using Xunit;

public class RoundTests : GameTest
{
	/// <summary>
	/// Registered anew for every test; the helpers and tests read parts, blocks, HUD texts and
	/// panels from it.
	/// </summary>
	readonly InGameLevel level;

	public RoundTests() { level = InGameLevel.Register(); }

	/// <summary>
	/// Quits the round, then puts the scores-service statics back to their start values, then lets
	/// the base class clean up.
	/// </summary>
	public override void Dispose() { InGameLevel.Quit(); SolnoLioTests.Restart(); base.Dispose(); }

	/// <summary>
	/// A panel counts as shown when its renderer is enabled, the same check the tutorial, KO and
	/// pause assertions use.
	/// </summary>
	static bool Shown(GUI3DPanel panel) { return panel.renderer.enabled; }
	/// <summary>
	/// Simulates a collision between the named body part and the first active block's collider at
	/// the origin with an upward normal; the force vector is what the damage assertions below are
	/// based on.
	/// </summary>
	void Hit(string part, Vector3 force) { Host.Collide(level.Part(part).gameObject, level.ActiveBlocks[0].collider, Vector3.zero, Vector3.up, force); }
	/// <summary>
	/// The values of every public field of AchievementsManager whose name ends in Id, read from a
	/// fresh instance in reflection order; an achievement's position in this array becomes its
	/// numeric id in LogIn.
	/// </summary>
	static readonly string[] AchievementIds = typeof(AchievementsManager).GetFields().Where(f => f.Name.EndsWith("Id")).Select(f => (string)f.GetValue(new AchievementsManager())).ToArray();

	// The scores and achievements service logged in through OpenFeint (kept between levels), achievement i numbered i.
	internal static void LogIn()
	{
		// Restarting first means the login starts from a logged-out service even when a test calls
		// this in the middle of a round.
		SolnoLioTests.Restart();
		SolnoLioInitializer init = null;
		Host.Build(() =>
		{
			init = Make<SolnoLioInitializer>("OpenFeintListener");
			init.backendToUse = SolnoLioBackend.OPENFEINT;
			init.gameObject.AddComponent<OpenFeintListener>();
			init.gameObject.AddComponent<OpenFeintGameInfo>();
			// The achievements table is fetched with GetComponent rather than added, so the
			// initializer object must already carry one.
			GameAchievements achievements = init.GetComponent<GameAchievements>();
			achievements.Ids = AchievementIds;
			// Numeric ids 0 to n-1 line up with AchievementIds, so the plugin double reports
			// achievement i as number i.
			achievements.NumericIds = Enumerable.Range(0, AchievementIds.Length).ToArray();
			GameLeaderboards scores = init.gameObject.AddComponent<GameLeaderboards>();
			scores.Ids = new[] { "easyscore", "mediumscore", "hardscore" };
			// One leaderboard per difficulty, numbered 1 to 3.
			scores.NumericIds = new[] { 1, 2, 3 };
		});
		// Initialize starts authentication; two frames give the login reply time to arrive before
		// the caller goes on.
		init.Initialize();
		Host.Frames(2);
	}

	/// <summary>
	/// Runs at most the given number of frames and reports whether the named scene became the
	/// loaded level in that time.
	/// </summary>
	static bool Loaded(string name, int frames) { return Host.RunUntil(() => Application.loadedLevelName == name, frames); }

	[Fact]
	public void ARoundFallsCountsMetresTakesHitsCollectsFredIsKnockedOutAndPassesItsResultsToGameOver()
	{
		// A stored best of 5 for Easy, so the hi-score starts at 5 and is overtaken once the
		// avatar passes it.
		PlayerPrefs.SetInt("EasyScore", 5);
		level.Play();
		Host.Frame();
		Assert.Equal("5", level.HiScore.Text);
		Assert.Equal(10f, level.ActiveBlocks[0].transform.position.y);
		// Score and hi-score show the metres truncated to an int, allowing one metre of lag
		// between the text and Meters.
		Host.Run(4f);
		AvatarMovement avatar = level.Avatar;
		Assert.InRange(avatar.Meters, 30f, 100f);
		Assert.InRange(int.Parse(level.Score.Text), (int)avatar.Meters - 1, (int)avatar.Meters);
		Assert.InRange(int.Parse(level.HiScore.Text), (int)avatar.Meters - 1, (int)avatar.Meters);
		// Five blocks stream around the avatar: the first no more than 20 above it and the last
		// more than 20 below.
		float y = avatar.Root.transform.position.y;
		Assert.Equal(5, level.ActiveBlocks.Length);
		Assert.InRange(level.ActiveBlocks[0].transform.position.y, y, y + 20f);
		Assert.True(level.ActiveBlocks[4].transform.position.y < y - 20f);

		MemberBehaviour head = level.Part("head");
		// A hit of length 20 takes the head from 100 to 90, counts one fracture and plays one of
		// sounds 1 to 3.
		Hit("head", new Vector3(0f, 20f, 0f));
		Assert.Equal(90f, head.Energy);
		Assert.Contains(new[] { 1, 2, 3 }, SoundManager.IsPlayingSound);
		Assert.Equal(1, level.Stats.Fractures);
		// Each letter item is created from the pool, named, and triggered on the head, and must
		// deactivate on pickup; 1.1 s separates pickups, and the four letters together bring the
		// head back to 100.
		foreach (char letter in "FRED")
		{
			GameObject item = level.Items.Create(level.Item);
			item.name = letter.ToString();
			Host.Trigger(head.gameObject, item.collider);
			Assert.False(item.active);
			Host.Run(1.1f);
		}
		Assert.Equal(100f, head.Energy);

		// A 300 hit along z empties the head; the next frame shows end game and the KO panel.
		Hit("head", new Vector3(0f, 0f, 300f));
		Host.Frame();
		Assert.Equal(0f, head.Energy);
		Assert.True(avatar.EndGame && level.KOPanel.Visible);
		Host.Run(1f);
		// Holding the body kinematic stops it before the torso strikes the last block's floor at
		// (1, 0, 2); the crater lands at that x and z, 12.3 below the block's parent.
		avatar.Root.isKinematic = true;
		Collider ground = level.ActiveBlocks.Last().GetComponentsInChildren<BoxCollider>().Single(c => c.tag == "Floor");
		Host.Collide(level.Part("torso1").gameObject, ground, new Vector3(1f, 0f, 2f), Vector3.up, new Vector3(0f, 60f, 0f));
		Assert.Equal(new Vector3(1f, ground.transform.parent.position.y - 12.3f, 2f), GameObject.Find("Crater(Clone)").transform.position);
		// 4.5 s after the crash the round is still loaded; metres are read here, and GameOver must
		// load within 75 more frames.
		Host.Run(4.5f);
		Assert.Equal("InGame", Application.loadedLevelName);
		int meters = (int)avatar.Meters;
		Assert.True(Loaded("GameOver", 75));
		// Params pops avatar, level, amputations (0), fractures (3), then metres, the reverse of
		// the order the round pushed them.
		Assert.Equal(new object[] { "Fred", "Easy", 0, 3, meters }, Enumerable.Range(0, 5).Select(i => level.Params.Pop()));
		// Easy's best now holds this round's metres, and one session has been counted.
		Assert.Equal(meters, PlayerPrefs.GetInt("EasyScore"));
		Assert.Equal(1, PlayerPrefs.GetInt("SessionCount"));
	}

	[Fact]
	public void TheTutorialShowsItsStepsInOrderAsThePlayerSteersWithNoMetresNoDamageAndNoEnd()
	{
		// The neutral tilt: acceleration along z only; the later y and x tilts are the steering
		// moves that advance the steps.
		Host.SetAcceleration(new Vector3(0f, 0f, -1f));
		level.Play(tutorial: true);
		GUI3DPanel[] steps = level.Tutorial.Steps;
		// Nothing shows in the first second; by five seconds step one and its background are up,
		// with step two still hidden.
		Host.Run(1f);
		Assert.False(Shown(steps[0]) || Shown(level.Tutorial.Background));
		Host.Run(4f);
		Assert.True(Shown(steps[0]) && Shown(level.Tutorial.Background));
		Assert.False(Shown(steps[1]));
		// Tilting on y for 3.2 s moves from step one to step two; step three then follows on time
		// alone.
		Host.SetAcceleration(new Vector3(0f, -0.2f, -1f));
		Host.Run(3.2f);
		Host.SetAcceleration(new Vector3(0f, 0f, -1f));
		Assert.True(Shown(steps[1]) && !Shown(steps[0]));
		Host.Run(3.2f);
		Assert.True(Shown(steps[2]) && !Shown(steps[1]));
		// Step four waits for the x tilt; time alone leaves it hidden.
		Host.Run(3.2f);
		Assert.False(Shown(steps[3]));
		Host.SetAcceleration(new Vector3(0.2f, 0f, -1f));
		Host.Run(3.2f);
		Assert.True(Shown(steps[3]) && !Shown(steps[2]));

		// In the tutorial a 300 head hit costs nothing, the score stays 0, and less than one metre
		// has been counted.
		Hit("head", new Vector3(0f, 0f, 300f));
		Assert.Equal(100f, level.Part("head").Energy);
		Assert.Equal("0", level.Score.Text);
		Assert.True(level.Avatar.Meters < 1f);
		// Even after 8 s of lying still the tutorial stays in InGame and saves no Easy best.
		level.Avatar.Root.isKinematic = true;
		Host.Run(8f);
		Assert.Equal("InGame", Application.loadedLevelName);
		Assert.Equal(0, PlayerPrefs.GetInt("EasyScore"));
	}

	[Fact]
	public void PauseStopsTimeAndOpensThePanelResumeGoesOnRetryAndPlayAgainReplayTheLevelAndBackLeavesForTheMenu()
	{
		// Medium is named here so the retry can be checked to keep it.
		level.Play("Medium");
		Host.Run(1f);
		// Pause sets timeScale to 0 and turns on the panel's input; a second of frames then leaves
		// the avatar's height unchanged.
		InGameLevel.Tap(level.Pause);
		Assert.Equal(0f, Time.timeScale);
		Assert.True(Shown(level.PausePanel) && level.PausePanel.CheckEvents);
		float y = level.Avatar.Root.transform.position.y;
		Host.Run(1f);
		Assert.Equal(y, level.Avatar.Root.transform.position.y);
		InGameLevel.Tap(level.Resume);
		Assert.Equal(1f, Time.timeScale);
		Assert.False(Shown(level.PausePanel) || level.PausePanel.CheckEvents);
		// Escape pauses too, taking effect on the next frame.
		Host.PressKey(KeyCode.Escape);
		Host.Frame();
		Assert.Equal(0f, Time.timeScale);

		// Retry goes through LoadingScreen back to InGame at full speed, with the same level and
		// avatar.
		InGameLevel.Tap(level.Retry);
		Assert.True(Loaded("LoadingScreen", 60) && Loaded("InGame", 10));
		Host.Frame();
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal("Medium", level.Logic.level);
		Assert.Equal("Fred", level.Logic.currentAvatar);

		// Pausing first reaches the back button by the player's path; it leads to the Android main
		// menu.
		InGameLevel.Tap(level.Pause);
		InGameLevel.Tap(level.BackToMenu);
		Assert.True(Loaded("MainMenu_Android", 80));

		// Pushed in the round's order (metres 10, fractures, amputations, level, avatar), so
		// GameOver pops the avatar first.
		level.Params.Push(10); level.Params.Push(0); level.Params.Push(0); level.Params.Push("Hard"); level.Params.Push("Fred");
		Host.Load("GameOver");
		Host.Frame();
		// Play again starts a Hard round, after which the factory's CurrentLevel reads 10.
		InGameLevel.Tap(level.PlayAgain);
		Assert.True(Loaded("InGame", 80));
		Host.Frame();
		Assert.Equal("Hard", level.Logic.level);
		Assert.Equal(10, level.Factory.CurrentLevel);
	}

	[Fact]
	public void TheNewspaperPopsTheFiveResultsIntoItsHeadlineAndFigures()
	{
		// Metres 321, fractures 4, amputations 2, then level and avatar on top.
		level.Params.Push(321); level.Params.Push(4); level.Params.Push(2); level.Params.Push("Hard"); level.Params.Push("Fred");
		Host.Load("GameOver");
		Host.Frame();
		// GameOver pops all five entries within its first frame.
		Assert.True(level.Params.IsEmpty);
		Assert.Equal("FRED FALLS DOWN A SHAFT", level.Title.Text);
		Assert.Equal("321 m", level.TotalMeters.Text);
		// Litres and dollars are worked out by GameOver from these figures; the test pins their
		// values for this input.
		Assert.Equal(new[] { "321", "4", "2", "10", "66000" }, new[] { level.Meters, level.Fractures, level.Amputations, level.Liters, level.Dollars }.Select(t => t.Text));
		Assert.Equal("Hard", level.Newspaper.LastLevel);
	}

	[Fact]
	public void RoundEventsUnlockAchievementsOnceEachThePopupShowsThemInTurnAndTheyAreLoggedAndSent()
	{
		LogIn();
		// A metres factor of 4 lets the three distance tiers fall within the frames polled below.
		level.AvatarPrefab.GetComponent<AvatarMovement>().MetersFactor = 4f;
		level.Play();
		Host.Run(3f);
		// A light torso hit unlocks the first achievement: its popup is visible a frame later and
		// sound 29 plays after 0.6 s.
		Hit("torso1", new Vector3(0f, 10f, 0f));
		Host.Frame();
		Assert.True(level.PopupPanel.Visible);
		Assert.Equal("Wandering Spine Syndrome", level.PopupTitle.Text);
		Host.Run(0.6f);
		Assert.True(SoundManager.IsPlayingSound(29));
		// More light hits, 0.6 s apart, on the torso and left leg parts.
		foreach (string part in new[] { "torso1", "leftleg1", "leftleg2" })
		{
			Hit(part, new Vector3(0f, 10f, 0f));
			Host.Run(0.6f);
		}
		// Touching a stake and tearing the head off with a 1000 break add two more unlocks.
		Host.Trigger(level.Part("torso1").gameObject, ((Stake)Object.FindObjectOfType(typeof(Stake))).collider);
		Host.BreakJoint(level.Part("head").Joint, 1000f);
		List<string> shown = new List<string>();
		// Records a title each time the popup starts easing in with a title different from the
		// last recorded one; the first popup eased in before this loop, which is why the
		// comparison skips it.
		for (int i = 0; i < 900; i++, Host.Frame())
			if (level.PopupPanel.IsEasingIn && shown.LastOrDefault() != level.PopupTitle.Text) shown.Add(level.PopupTitle.Text);

		string[] unlocked = { "Wandering Spine Syndrome", "Athlete’s Foot", "Piercing gone wrong", "Air Head", "Deep Plunger I", "Deep Plunger II", "Deep Plunger III" };
		// Analytics logs every unlock once and in order; the plugin double gets each one as its
		// index in AchievementIds, the numeric id LogIn assigned.
		Assert.Equal(unlocked.Skip(1), shown);
		Assert.Equal(unlocked, FlurryAndroid.Events.Select(e => e.Value["Achievement"]));
		string[] ids = { "spine", "athletesfoot", "piercinggonewrong", "airhead", "deepplunger1", "deepplunger2", "deepplunger3" };
		Assert.Equal(ids.Select(id => System.Array.IndexOf(AchievementIds, id)), OpenFeintManager.Achievements);
	}

	[Fact]
	public void TimeWithoutAHitUnlocksTheProcrastinatorTiersOfTheRoundsLevel()
	{
		LogIn();
		level.Play("Medium");
		// 63 s with no hit unlocks tier one for Medium, but not tier two.
		Host.Run(63f);
		Assert.True(SolnoLio.HasAchievement("injuryproc1medium"));
		Assert.False(SolnoLio.HasAchievement("injuryproc2medium"));
		// Another 60 s unlocks tier two; no unsuffixed id and no other level's tier is unlocked.
		Host.Run(60f);
		Assert.True(SolnoLio.HasAchievement("injuryproc2medium"));
		Assert.False(new[] { "injuryproc1", "injuryproc2", "injuryproc2hard", "injuryproc3normal" }.Any(SolnoLio.HasAchievement));
	}

	[Fact]
	public void FallingAgainResetsTheDeadTimer()
	{
		level.Play();
		Host.Run(3f);
		Rigidbody torso = level.Avatar.Root;
		// Still for 4 s, falling for 1 s, then still for 4 s: after the second still spell the
		// round has not ended, so falling restarted the dead timer.
		torso.isKinematic = true;
		Host.Run(4f);
		torso.isKinematic = false;
		Host.Run(1f);
		torso.isKinematic = true;
		Host.Run(4f);
		// Game over follows within 75 frames of that.
		Assert.Equal("InGame", Application.loadedLevelName);
		Assert.True(Loaded("GameOver", 75));
	}

	[Fact]
	public void AReplayRoundNeverEndsByItself()
	{
		level.Play();
		Host.Run(3f);
		level.Avatar.Root.isKinematic = true;
		// A normal round ends once the body is held still.
		Assert.True(Loaded("GameOver", 250));
		// The results that round left in Params are purged before the replay starts.
		level.Params.Purge();
		level.Replay("currentreplay.replay");
		Host.Frame();
		Assert.True(level.Logic.playingReplay);
		// The body is not held in the replay, yet after 10 s the scene is still InGame.
		Host.Run(10f);
		Assert.Equal("InGame", Application.loadedLevelName);
	}

	[Fact]
	public void TheBestIsKeptPerLevelAndOnlyRaisedWhileAnUnknownLevelKeepsNone()
	{
		// A stored 1000 for Medium is more than 4 s of falling reaches, so it stays shown and
		// stored.
		PlayerPrefs.SetInt("MediumScore", 1000);
		level.Play("Medium");
		Host.Run(4f);
		Assert.Equal("1000", level.HiScore.Text);
		Host.Load("Menu");
		Assert.Equal(1000, PlayerPrefs.GetInt("MediumScore"));
		// An unknown level name shows 0 and writes no key, not even one under its own name.
		level.Play("Insane");
		Host.Frame();
		Assert.Equal("0", level.HiScore.Text);
		Host.Run(4f);
		Host.Load("Menu");
		Assert.False(new[] { "EasyScore", "HardScore", "InsaneScore" }.Any(PlayerPrefs.HasKey));
		Assert.Equal(1000, PlayerPrefs.GetInt("MediumScore"));
	}

	[Fact]
	public void TheFallingSpeedCapRisesWithTheLevelUpToTheAvatarsMaximum()
	{
		level.Play();
		Host.Run(3f);
		// Easy caps the fall at 24, which the body reaches within 3 s; at factory level 2 the cap
		// is 28.
		Assert.Equal(24f, level.Avatar.MaxFallingSpeed, 3);
		Assert.InRange(level.Avatar.Root.velocity.y, -24.5f, -24f);
		Assert.True(Host.RunUntil(() => level.Factory.CurrentLevel == 2, 300));
		Host.Frame();
		Assert.Equal(28f, level.Avatar.MaxFallingSpeed, 3);

		// Hard starts at 60 and is still 60 at level 10 past 100 m.
		level.Play("Hard");
		Host.Run(3f);
		Assert.Equal(60f, level.Avatar.MaxFallingSpeed, 3);
		Host.Run(3f);
		Assert.True(level.Avatar.Meters > 100f);
		Assert.Equal(10, level.Factory.CurrentLevel);
		Assert.Equal(60f, level.Avatar.MaxFallingSpeed, 3);
	}

	[Fact]
	public void AHitCostsItsForceTimesTheDamageFactorDownToZeroAWeakOneNothingAndAnEmptyHeadKnocksOut()
	{
		level.Play();
		Host.Run(3f);
		MemberBehaviour arm = level.Part("leftarm1");
		// Force (0, 20, 15) has length 25; at the half point per unit the assertions imply, it
		// costs 12.5: 100 to 87.5.
		Hit("leftarm1", new Vector3(0f, 20f, 15f));
		Assert.Equal(87.5f, arm.Energy);
		// A force of length 2 costs nothing.
		Hit("leftarm1", new Vector3(0f, 2f, 0f));
		Assert.Equal(87.5f, arm.Energy);
		// 500 would take more than is left; energy stops at 0, and an empty arm alone does not end
		// the round.
		Hit("leftarm1", new Vector3(0f, 0f, 500f));
		Assert.Equal(0f, arm.Energy);
		Host.Frame();
		Assert.False(level.Avatar.EndGame || Shown(level.KOPanel));

		// An empty head does end it: avatar and factory enter end game, the KO panel shows, the
		// body falls faster than 30, and the last block is the floor.
		Hit("head", new Vector3(0f, 0f, 500f));
		Host.Frame();
		Assert.True(level.Avatar.EndGame && level.Factory.EndGame && Shown(level.KOPanel));
		Host.Run(1f);
		Assert.True(level.Avatar.Root.velocity.y < -30f);
		Assert.Equal("Floor(Clone)", level.ActiveBlocks.Last().name);
	}

	[Fact]
	public void ABrokenJointEmptiesThePartCountsAnAmputationAndBleedsForAWhile()
	{
		level.Play();
		Host.Run(3f);
		MemberBehaviour leg = level.Part("leftleg2");
		// Breaking the joint empties the part, starts bleeding, counts one amputation and plays
		// the crack sound.
		Host.BreakJoint(leg.Joint, 500f);
		Assert.Equal(0f, leg.Energy);
		Assert.True(leg.Bleeding);
		Assert.Equal(1, level.Stats.Amputations);
		Assert.True(SoundManager.IsPlayingSound((int)SndIdInGame.SND_CRACK1));
		// Within 2.1 s the bleeding stops and the joint component is gone, while the round goes
		// on.
		Host.Run(2.1f);
		Assert.False(leg.Bleeding);
		Assert.Null(leg.GetComponent<CharacterJoint>());
		Assert.False(level.Avatar.EndGame);
	}

	[Fact]
	public void LettersRestoreAHeadListedLastAndItemsComeOnlyFromTheirPoolsEvenBeforeAnyRandomTableWoke()
	{
		// The classes as a newly started app has them: an item enabled before any RandomTable woke draws its letter.
		System.Type fresh = new AssemblyLoadContext(null, true).LoadFromAssemblyPath(typeof(RandomTable).Assembly.Location).GetType("RandomTable");
		// Loads the game assembly again into an unnamed, collectible context, where no RandomTable
		// has woken, and calls the static Range(0, 4) on it; the result must still fall in 0 to 3.
		Assert.InRange((int)fresh.GetMethod("Range", new[] { typeof(int), typeof(int) }).Invoke(null, new object[] { 0, 4 }), 0, 3);

		// Unparenting and reparenting the head puts it last among the torso's children in the
		// prefab.
		Transform head = level.AvatarPrefab.GetComponentsInChildren<Transform>().Single(t => t.name == "head"), torso = head.parent;
		head.parent = null;
		head.parent = torso;
		level.Play();
		Host.Run(3f);
		// No splat comes out of the pool here, so Create returns null.
		Assert.Null(level.Items.Create(level.Splat));
		Hit("head", new Vector3(0f, 20f, 0f));
		// The head is damaged first so that the letters have something to restore.
		foreach (char letter in "FRED")
		{
			GameObject item = level.Items.Create(level.Item);
			item.name = letter.ToString();
			Host.Trigger(level.Part("head").gameObject, item.collider);
			Host.Run(1.1f);
		}
		Assert.Equal(100f, level.Part("head").Energy);
	}

	[Fact]
	public void ALiveItemMovesUpWithTheShaftWhenTheWorldIsRelocated()
	{
		level.Play();
		// Items on every chance, with relocation after 25 units, so both happen within the
		// 90-frame limits below.
		level.Factory.FredItemProbability = 100;
		level.Factory.DistanceBeforeRelocate = 25f;
		FredItem item = null;
		Assert.True(Host.RunUntil(() => (item = (FredItem)Object.FindObjectOfType(typeof(FredItem))) != null, 90));
		Transform root = level.Avatar.Root.transform;
		float y = root.position.y;
		// Relocation shows as the avatar's height going up from one frame to the next.
		Assert.True(Host.RunUntil(() => { float was = y; y = root.position.y; return y > was; }, 90));
		// The item survives the move and stays 2.5 below one of the active blocks.
		Assert.True(item.gameObject.active);
		// Items are placed a quarter block (2.5) below a block.
		Assert.Contains(level.ActiveBlocks, b => Mathf.Abs(b.transform.position.y - 2.5f - item.transform.position.y) < 0.01f);
	}

	[Fact]
	public void ASceneWithItsOwnParametersAndNoWallDecalFactoryPlaysWithThem()
	{
		// Re-registered builds; the kept params object made first is the one the round reads.
		InGameLevel.Register(l =>
		{
			// Inside the rebuild: the wall decal factory is switched off and a GlobalParameters
			// with gore off is made before the round's own.
			GameObject.Find("DecalsFactory").active = false;
			Make<GlobalParameters>("GlobalParameters").Gore = false;
		});
		level.Play();
		Host.Run(3f);
		// Only one GlobalParameters is left, the head has a single gore texture, and a hit of
		// length 30 costs 15.
		Assert.Single(Object.FindObjectsOfType(typeof(GlobalParameters)));
		Assert.Single(level.Part("head").GoreTextures);
		Hit("head", new Vector3(0f, 30f, 0f));
		Assert.Equal(85f, level.Part("head").Energy);
	}

	[Fact]
	public void AServiceUpOnlyAfterTheRoundStartedStillUnlocksDistanceAchievements()
	{
		// A metres factor of 20 passes the first distance tier within the 3 s after login.
		level.AvatarPrefab.GetComponent<AvatarMovement>().MetersFactor = 20f;
		level.Play();
		Host.Run(1f);
		// Logging in a second into the round still lets distance unlocks reach the service.
		LogIn();
		Host.Run(3f);
		Assert.True(SolnoLio.HasAchievement("deepplunger1"));
	}

	[Fact]
	public void AListenerAddedDuringADispatchRunsFromTheNextOne()
	{
		level.Play();
		int calls = 0;
		// The outer listener adds an inner one while the first dispatch runs; the inner one is not
		// called in that dispatch, only in the next.
		level.Dispatcher.AddListener("Test", e => level.Dispatcher.AddListener("Test", f => calls++));
		level.Dispatcher.Dispatch(new LordEvent(null, "Test"));
		Assert.Equal(0, calls);
		level.Dispatcher.Dispatch(new LordEvent(null, "Test"));
		Assert.Equal(1, calls);
	}

	[Fact]
	public void AHelixWokenBeforeTheAvatarSpinsOnceTheRoundsAvatarIsThere()
	{
		Helix helix = null;
		Host.Build(() => helix = Make<Helix>("Helix"));
		// Kept across the level load so it wakes before the round's avatar exists; it stays
		// unrotated until the round has run a second.
		Object.DontDestroyOnLoad(helix.gameObject);
		Host.Frame();
		Assert.Equal(Quaternion.identity, helix.transform.rotation);
		level.Play();
		Host.Run(1f);
		Assert.NotEqual(Quaternion.identity, helix.transform.rotation);
	}
}
