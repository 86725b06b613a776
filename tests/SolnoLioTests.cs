/*
 * Checks the SolnoLio scores-and-achievements facade, its OpenFeint backend, and the analytics,
 * social and banner plugins against recording doubles. These keep their state in static fields, so
 * the static constructor snapshots every non-constant static of the listed types once. Restart
 * writes that snapshot back before and after each test, swapping each collection for a new
 * instance of the same type. Scene builds the service object with a small table (airhead as 11,
 * two leaderboards as 21 and 22) that the asserted numeric ids refer to. Initialize starts login,
 * and the tests advance frames to let each reply arrive.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

public class SolnoLioTests : GameTest
{
	// The facade, its backend and the plugins keep their state in statics, as for the life of the app: each test
	// starts them as a new app would, from the values they had before any test, and leaves them so.
	static Dictionary<FieldInfo, object> initial = new Dictionary<FieldInfo, object>();

	/// <summary>
	/// Runs once, before the first test here or the first Restart called from RoundTests; IsLiteral
	/// skips constants, which reflection cannot set.
	/// </summary>
	static SolnoLioTests()
	{
		foreach (Type t in new[] { typeof(SolnoLio), typeof(SolnoLioOF), typeof(OpenFeintListener), typeof(OpenFeintManager), typeof(FlurryAndroid),
			typeof(SolnoLioSocial), typeof(TwitterAndroid), typeof(TwitterAndroidManager), typeof(FacebookAndroid), typeof(FacebookAndroidManager), typeof(AdMobAndroid) })
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				if (!f.IsLiteral) initial[f] = f.GetValue(null);
	}

	/// <summary>
	/// Restarting at both ends means a test neither inherits nor leaves behind service state.
	/// </summary>
	public SolnoLioTests() { Restart(); }

	public override void Dispose() { Restart(); base.Dispose(); }

	internal static void Restart()
	{
		// A collection is replaced by a fresh instance of its type, because the stored object
		// itself is the one an earlier test filled; null and other values go back as they were.
		foreach (KeyValuePair<FieldInfo, object> p in initial)
			p.Key.SetValue(null, p.Value is System.Collections.ICollection ? Activator.CreateInstance(p.Value.GetType()) : p.Value);
	}

	/// <summary>The scene's service object (backend, game info, id tables, status GUI) and the OpenFeint listener.</summary>
	static SolnoLioInitializer Scene(SolnoLioBackend backend, bool listener = true)
	{
		// Built with Host.Build; passing false for listener leaves login unanswered, which the
		// timeout test relies on.
		SolnoLioInitializer init = null;
		Host.Build(() =>
		{
			GameObject go = new GameObject("SolnoLio");
			go.AddComponent<OpenFeintGameInfo>().gameName = "Fred";
			init = go.AddComponent<SolnoLioInitializer>();
			init.backendToUse = backend;
			GameAchievements achievements = go.GetComponent<GameAchievements>();
			achievements.Ids = new[] { "airhead" };
			achievements.NumericIds = new[] { 11 };
			GameLeaderboards leaderboards = go.AddComponent<GameLeaderboards>();
			leaderboards.Ids = new[] { "easyscore", "mediumscore" };
			leaderboards.NumericIds = new[] { 21, 22 };
			if (listener) Make<OpenFeintListener>("OpenFeintListener");
		});
		// One frame lets the components start before the caller calls Initialize.
		Host.Frame();
		return init;
	}

	[Fact]
	public void InitializerLogsInThroughOpenFeintThenScoresReachTheirLeaderboardAndTheDashboardOpens()
	{
		// Status is AUTHENTICATING right after Initialize and AUTH_END one frame later, with the
		// player name set.
		Scene(SolnoLioBackend.OPENFEINT).Initialize();
		Assert.Equal(SolnoLio.InitState.AUTHENTICATING, SolnoLio.GetStatus());
		Host.Frame();
		Assert.Equal(SolnoLio.InitState.AUTH_END, SolnoLio.GetStatus());
		Assert.True(SolnoLio.IsOnline() && SolnoLio.IsSocialNetworkServiceAvailable());
		Assert.Equal("Player", SolnoLio.GetPlayerName());

		// easyscore maps to 21; the report reaches the plugin within two frames, and the backend
		// is no longer waiting afterwards.
		SolnoLio.ReportScore("easyscore", 120);
		Host.Frames(2);
		Assert.Equal(new KeyValuePair<int, int>(21, 120), Assert.Single(OpenFeintManager.Scores));
		Assert.False(SolnoLioOF.GetInstance().IsWaitingResponse());

		// The dashboard's closed callback fires on the next frame.
		bool closed = false;
		SolnoLio.OpenDashboard(() => closed = true);
		Host.Frame();
		Assert.True(closed);
		Assert.Equal(new[] { "dashboard" }, OpenFeintManager.Opened);
	}

	[Fact]
	public void BeforeAnyLoginTheServiceIsAbsentAndCallsAreDropped()
	{
		// Every call before login is dropped rather than queued: even after a later login, no
		// scores, achievements or opened views reach the plugin.
		SolnoLio.ReportScore("easyscore", 120);
		SolnoLio.UnlockAchievement("airhead", "Air Head");
		SolnoLio.ResetAchievements();
		SolnoLio.OpenDashboard(null);
		SolnoLio.OpenAchievements();
		SolnoLio.OpenLeaderboards();
		SolnoLio.Update();
		Assert.False(SolnoLio.IsOnline() || SolnoLio.IsSocialNetworkServiceAvailable() || SolnoLio.HasAchievement("airhead"));
		Assert.Equal(SolnoLio.InitState.NOT_LOADED, SolnoLio.GetStatus());
		Assert.Equal(string.Empty, SolnoLio.GetPlayerName());

		Scene(SolnoLioBackend.OPENFEINT).Initialize();
		Host.Frames(3);
		Assert.True(SolnoLio.IsOnline());
		Assert.Empty(OpenFeintManager.Scores);
		Assert.Empty(OpenFeintManager.Achievements);
		Assert.Empty(OpenFeintManager.Opened);
	}

	[Fact]
	public void CommandsRunInOrderEachAfterThePreviousReplyAndAnAchievementIsUnlockedOnce()
	{
		Scene(SolnoLioBackend.OPENFEINT).Initialize();
		// The second unlock adds nothing, as HasAchievement already reads true locally; commands
		// go one per reply, so the achievement arrives on the second frame and the score two
		// frames after.
		SolnoLio.UnlockAchievement("airhead", "Air Head");
		SolnoLio.ReportScore("mediumscore", 300);
		SolnoLio.UnlockAchievement("airhead", "Air Head");
		Assert.True(SolnoLio.HasAchievement("airhead"));
		Host.Frame();
		Assert.Empty(OpenFeintManager.Achievements);
		Host.Frame();
		Assert.Equal(new[] { 11 }, OpenFeintManager.Achievements);
		Assert.Empty(OpenFeintManager.Scores);
		Host.Frames(2);
		Assert.Equal(new KeyValuePair<int, int>(22, 300), Assert.Single(OpenFeintManager.Scores));

		// Unlocking again once the round trip is done still sends nothing.
		SolnoLio.UnlockAchievement("airhead", "Air Head");
		Host.Frames(3);
		Assert.Equal(new[] { 11 }, OpenFeintManager.Achievements);
	}

	[Fact]
	public void GameCenterIsNeverAvailableOnAndroid()
	{
		// On Android the GAMECENTER backend stays NOT_LOADED and the status GUI shows Offline.
		Scene(SolnoLioBackend.GAMECENTER).Initialize();
		SolnoLio.ReportScore("easyscore", 120);
		Host.Frames(2);
		Assert.Equal(SolnoLio.InitState.NOT_LOADED, SolnoLio.GetStatus());
		Assert.False(SolnoLio.IsOnline() || SolnoLio.IsSocialNetworkServiceAvailable());
		Assert.Contains("Offline", Host.Shown);
	}

	[Fact]
	public void StatusShowsNoInternetOfflineAndATimeoutWhenNoLoginReplyComes()
	{
		// With no reachability, Initialize shows the no-internet message and never initialises the
		// plugin.
		SolnoLioInitializer init = Scene(SolnoLioBackend.OPENFEINT, false);
		Host.SetReachability(iPhoneNetworkReachability.NotReachable);
		init.Initialize();
		Host.Frame();
		Assert.Contains("No internet connection", Host.Shown);
		Assert.False(OpenFeintManager.Initialized);

		// Reachable but with no listener, no login reply comes; after 31 s the status is
		// NOT_LOADED and the timeout message shows.
		Host.SetReachability(iPhoneNetworkReachability.ReachableViaWiFiNetwork);
		init.Initialize();
		Host.Run(31f);
		Assert.Equal(SolnoLio.InitState.NOT_LOADED, SolnoLio.GetStatus());
		Assert.Contains("Connection timed out", Host.Shown);
	}

	[Fact]
	public void SocialInitializerStartsTheAnalyticsSessionWhenReachableAndEventsKeepTheirParameters()
	{
		// The analytics session starts only after reachability turns on, within two frames.
		Host.SetReachability(iPhoneNetworkReachability.NotReachable);
		Host.Build(() => Make<SocialInitializer>("Social"));
		Host.Frames(2);
		Assert.Null(FlurryAndroid.Session);
		Host.SetReachability(iPhoneNetworkReachability.ReachableViaCarrierDataNetwork);
		Host.Frames(2);
		Assert.Equal("YOUR_FLURRY_API_KEY", FlurryAndroid.Session);

		// The event is logged with its parameter dictionary intact.
		SolnoLioFlurry.LogEvent("EventWithParams", new Dictionary<string, string> { { "Achievement", "Air Head" } });
		KeyValuePair<string, Dictionary<string, string>> e = Assert.Single(FlurryAndroid.Events);
		Assert.Equal("EventWithParams", e.Key);
		Assert.Equal("Air Head", e.Value["Achievement"]);
	}

	[Fact]
	public void TwitterLoginAndPostGoThroughSolnoLioSocialToThePlugin()
	{
		bool loggedIn = false, posted = false;
		Host.Build(() => Make<SolnoLioSocial>("Social"));
		// The login and post events are statics on SolnoLioSocial.
		SolnoLioSocial.twitterLogin += () => loggedIn = true;
		SolnoLioSocial.twitterPost += () => posted = true;
		SolnoLioSocial.TWInit("key", "secret");
		// Login completes a frame later, not inside TWLogin.
		SolnoLioSocial.TWLogin();
		Assert.False(SolnoLioSocial.TWIsLoggedIn());
		Host.Frame();
		Assert.True(loggedIn && SolnoLioSocial.TWIsLoggedIn());
		// The status text reaches the plugin unchanged after one frame.
		SolnoLioSocial.TWPostStatusUpdate("My fall http://replay");
		Host.Frame();
		Assert.True(posted);
		Assert.Equal("My fall http://replay", Assert.Single(TwitterAndroid.Posts));
	}

	[Fact]
	public void AFacebookPostWithOptionsKeepsItsImageLink()
	{
		// Called with no scene object built; after a frame the message and the image link are
		// recorded.
		SolnoLioSocial.FBShowPostMessageDialogWithOptions("My fall", "http://replay", "Replay", "http://image.png", "Fred");
		Host.Frame();
		Assert.Equal("My fall", Assert.Single(FacebookAndroid.Posts));
		Assert.Equal("http://image.png", Assert.Single(FacebookAndroid.Images));
	}

	[Fact]
	public void YesAndNoSetTheOpenFeintChoiceAndLoadTheMainMenu()
	{
		YesButton yes = null;
		NoButton no = null;
		// Registers a scene that is built when CheckOpenFeint is loaded.
		Host.Level("CheckOpenFeint", () =>
		{
			GUI3DPanel p = Panel("GUI", out GUI3DManager _);
			yes = Item<YesButton>(p, 300f, 240f);
			no = Item<NoButton>(p, 500f, 240f);
		});
		// GlobalParameters is made before the load so Instance exists when the buttons run.
		Host.Build(() => Make<GlobalParameters>("GlobalParameters"));
		Host.Frame();
		Host.Load("CheckOpenFeint");
		// Yes sets the choice true and No sets it false, and both load the Android main menu at
		// once.
		Tap(yes);
		Assert.Equal("MainMenu_Android", Application.loadedLevelName);
		Assert.True(GlobalParameters.Instance.OpenFeint);
		Host.Load("CheckOpenFeint");
		Tap(no);
		Assert.Equal("MainMenu_Android", Application.loadedLevelName);
		Assert.False(GlobalParameters.Instance.OpenFeint);
	}

	// The main menu's choice between the online and offline menus, with the score and achievements looks.
	static GameCenterMenuSelection MenuSelection()
	{
		// Built inside a Host.Build by the caller; each field is a panel or look the selection
		// turns on or off.
		GameCenterMenuSelection menu = Make<GameCenterMenuSelection>("MenuSelection");
		menu.MenuGameCenter = Make<GUI3DPanel>("MenuGameCenter");
		menu.MenuNoGameCenter = Make<GUI3DPanel>("MenuNoGameCenter");
		menu.EnabledScore = Make<GUI3DObject>("EnabledScore");
		menu.EnabledAchievements = Make<GUI3DObject>("EnabledAchievements");
		menu.DisabledScore = Make<GUI3DObject>("DisabledScore");
		menu.DisabledAchievements = Make<GUI3DObject>("DisabledAchievements");
		return menu;
	}

	[Fact]
	public void TheMenuLooksOfflineUntilTheOpenFeintButtonLogsInThenTheBoardsOpenAndWithoutInternetOnlyTheOfflineMenuShows()
	{
		// Service set up but not initialised, so the menu starts with the offline looks and the
		// board buttons open nothing.
		Scene(SolnoLioBackend.OPENFEINT);
		OpenFeintButton openFeint = null;
		ScoreButton score = null;
		AchievementsButton achievements = null;
		GameCenterMenuSelection menu = null;
		Host.Build(() =>
		{
			GUI3DPanel p = Panel("GUI", out GUI3DManager _);
			openFeint = Item<OpenFeintButton>(p, 200f, 240f);
			openFeint.EnabledMaterial = new Material { name = "On" };
			openFeint.DisabledMaterial = new Material { name = "Off" };
			score = Item<ScoreButton>(p, 400f, 240f);
			achievements = Item<AchievementsButton>(p, 600f, 240f);
			menu = MenuSelection();
		});
		// One frame after the build: the OpenFeint button shows its Off material, and the disabled
		// score look is on.
		Host.Frame();
		Assert.Equal("Off", openFeint.renderer.material.name);
		Assert.False(menu.MenuNoGameCenter.renderer.enabled);
		Assert.True(menu.DisabledScore.renderer.enabled && !menu.EnabledScore.renderer.enabled);
		Tap(score);
		Tap(achievements);
		Assert.Empty(OpenFeintManager.Opened);

		// Tapping the OpenFeint button logs in; three frames later its material and the
		// achievements look show enabled.
		Tap(openFeint);
		Host.Frames(3);
		Assert.Equal("On", openFeint.renderer.material.name);
		Assert.True(menu.EnabledAchievements.renderer.enabled && !menu.DisabledAchievements.renderer.enabled);
		// Opened records the dashboard first, then the leaderboards and achievements the two taps
		// asked for.
		Tap(score);
		Tap(achievements);
		Assert.Equal(new[] { "dashboard", "leaderboards", "achievements" }, OpenFeintManager.Opened);
		// Losing reachability turns the looks back to disabled on the next frame.
		Host.SetReachability(iPhoneNetworkReachability.NotReachable);
		Host.Frame();
		Assert.True(menu.DisabledScore.renderer.enabled && !menu.EnabledScore.renderer.enabled);

		// Reset clears the scene; a menu built while unreachable shows only the offline menu.
		Host.Reset(Root);
		Host.SetReachability(iPhoneNetworkReachability.NotReachable);
		Host.Build(() => menu = MenuSelection());
		Host.Frame();
		Assert.False(menu.MenuGameCenter.renderer.enabled);
		Assert.True(menu.MenuNoGameCenter.renderer.enabled);
	}

	[Fact]
	public void TheBannerShowsInGameAtTheBottomOrOnTopDuringAReplayAndNowhereElseAndTheRemoveAdsPanelEasesInWhileItIsOn()
	{
		GameLogic logic = null;
		GUI3DPanel removeAds = null;
		// The main menu scene carries the remove-ads panel with its checker.
		Host.Level("MainMenu_Android", () => (removeAds = Make<GUI3DPanel>("RemoveAds")).gameObject.AddComponent<RemoveAdsChecker>());
		// The round's logic as the banner reads it, switched off: no round runs.
		Host.Level("InGame", () =>
		{
			Make<ReplayManager>("ReplayManager");
			logic = Make<GameLogic>("GameLogic");
			logic.Avatars = new string[0];
			// Switched off so no round runs; the banner only reads playingReplay from it.
			logic.enabled = false;
		});
		// DontDestroy keeps the banner object alive across the loads below.
		Host.Build(() => Make<AdMobBanner>("AdMob").gameObject.AddComponent<DontDestroy>());
		Host.Frame();
		Host.Load("InGame");
		Host.Frame();
		Assert.True(AdMobAndroid.BannerShown);
		// In a round the banner sits at (240, 430); in the menu it is hidden and the remove-ads
		// panel eases in.
		Assert.Equal(new Vector2(240f, 430f), AdMobAndroid.BannerPosition);
		Host.Load("MainMenu_Android");
		Host.Frame();
		Assert.False(AdMobAndroid.BannerShown);
		Assert.True(removeAds.IsEasingIn);
		Host.Load("InGame");
		// Set after the load and before the frame the banner reads it; during a replay the banner
		// moves to (240, 0).
		logic.playingReplay = true;
		Host.Frame();
		Assert.True(AdMobAndroid.BannerShown);
		Assert.Equal(new Vector2(240f, 0f), AdMobAndroid.BannerPosition);
	}
}
