/*
 * Drives the game's menu scenes through the test host and checks what the host recorded: shown
 * texts, opened URLs, the loaded level, quit calls and PlayerPrefs. Each test builds objects with
 * Make, Panel and Item inside Host.Build, steps frames, then taps or clicks. The helpers MainMenu,
 * LevelSelect and AvatarSelect build a whole scene and store its key components in fields, so a
 * test must call one before it reads those fields. MainMenu and LevelSelect reset the host and
 * then write PlayerPrefs, and the multi-run tests expect prefs written by one run, such as Rated
 * or LastPopupRF, to still be there in the next run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test starts with the billing singleton cleared, and Dispose restarts the billing test state
/// before the base teardown.
/// </summary>
public class MenuTests : GameTest
{
	// The rate prompt's buttons (GUI points on the 800 x 480 screen with its 400 x 300 backdrop).
	static readonly Vector2 Yes = new Vector2(400f, 250f), No = new Vector2(400f, 310f), Later = new Vector2(400f, 370f);
	/// <summary>
	/// Product id for the paid avatar. The purchase error text ends with it, and IsInAppPurchased
	/// is queried with it.
	/// </summary>
	const string Gandalfi = "com.telvenia.fallingfred.mgandalfi";

	// A new app: the billing singleton has not asked the store yet.
	public MenuTests() { typeof(SolnoLioInApp).GetField("instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null); }

	public override void Dispose() { SolnoLioTests.Restart(); base.Dispose(); }

	/// <summary>
	/// Filled by MainMenu's build callback and replaced on every call, so they always point at the
	/// latest run's objects.
	/// </summary>
	GUI3DManager main;
	GUI3DPanel popup;
	DontShowItAgain dontShow;
	DownloadAppButton download;
	ClosePopup close;

	// A new run reaching the main menu after so many sessions, days after the install: the rate prompt (from 3
	// sessions and 2 days on), the main GUI and the promotion popup with its buttons. True if the prompt shows.
	bool MainMenu(int sessions, double days)
	{
		Host.Reset(Root);
		PlayerPrefs.SetInt("SessionCount", sessions);
		// The install date is stored as a DateTime string, so fractional days are possible: 1.96
		// days back is short of two whole days, and the prompt must stay away.
		PlayerPrefs.SetString("InstallDate", DateTime.Now.AddDays(-days).ToString());
		Host.Build(() =>
		{
			RateUs rate = Make<RateUs>("RateUs");
			// These values match the 3-session and 2-day thresholds that the helper's comment and
			// the rate-prompt test rely on.
			rate.PROMPT_AT = 3;
			rate.DAYS_AFTER_INSTALL = 2;
			rate.LINK_TO_MARKET = "market://details?id=fred";
			rate.backdrop = new Texture2D(400, 300);
			Make<MainMenuManager>("MainMenu");
			main = Make<GUI3DManager>("GUI");
			popup = Panel("PopupGUI", out GUI3DManager _);
			// The popup starts hidden and ignores input; showing it is left to PopupManager.
			popup.Visible = popup.CheckEvents = false;
			dontShow = Item<DontShowItAgain>(popup, 200f, 100f);
			download = Item<DownloadAppButton>(popup, 400f, 100f);
			close = Item<ClosePopup>(popup, 600f, 100f);
			// All three popup buttons share the panel and the main manager, so any of them can
			// hide the popup and give input back to the main GUI.
			dontShow.PopupPanel = download.PopupPanel = close.PopupPanel = popup;
			dontShow.MainGUIManager = download.MainGUIManager = close.MainGUIManager = main;
			download.AndroidURL = "market://details?id=rf";
			PopupManager manager = Make<PopupManager>("PopupManager");
			manager.PopupPanel = popup;
			manager.MainGUIManager = main;
			manager.DontShowAgain = dontShow;
		});
		Host.Frame();
		// Only the first frame is checked, so the prompt must draw its title on the frame after
		// the build.
		return Host.Shown.Contains("Please Rate This Game!");
	}

	/// <summary>
	/// Moves the last popup time one day back, so the next MainMenu run counts as a new day.
	/// </summary>
	static void ADayPassed() { PlayerPrefs.SetString("LastPopupRF", DateTime.Now.AddDays(-1).ToString()); }

	/// <summary>
	/// Filled by LevelSelect's build and read by the level-select tests.
	/// </summary>
	GUI3DCheckbox tutorial;
	MediumButton medium;
	HardButton hard;
	EasyButton easy;
	HowToPlayButton howTo;
	SceneParamsManager scene;

	// The level select of a new run with these best scores and tutorial key.
	void LevelSelect(int easyScore, int mediumScore, int tutorialKey)
	{
		Host.Reset(Root);
		PlayerPrefs.SetInt("EasyScore", easyScore);
		PlayerPrefs.SetInt("MediumScore", mediumScore);
		PlayerPrefs.SetInt("Tutorial", tutorialKey);
		Host.Build(() =>
		{
			scene = Make<SceneParamsManager>("Params");
			Make<SceneLoader>("Loader").gameObject.AddComponent<CameraFade>();
			GUI3DPanel p = Panel("GUI", out GUI3DManager _);
			tutorial = Item<GUI3DCheckbox>(p, 400f, 400f);
			easy = Item<EasyButton>(p, 400f, 300f);
			medium = Item<MediumButton>(p, 400f, 200f);
			hard = Item<HardButton>(p, 400f, 100f);
			howTo = Item<HowToPlayButton>(p, 100f, 100f);
			// Each locked level has its own unlock popup. It starts hidden, and its UnlockPopup
			// hides it again after WaitTime, which the test waits out for up to 90 frames.
			medium.UnlockNormalPopup = Make<GUI3DPanel>("UnlockNormalPopup");
			hard.UnlockHardPopup = Make<GUI3DPanel>("UnlockHardPopup");
			foreach (GUI3DPanel unlock in new[] { medium.UnlockNormalPopup, hard.UnlockHardPopup })
			{
				unlock.Visible = false;
				unlock.gameObject.AddComponent<UnlockPopup>().WaitTime = 1f;
			}
			// LevelUnlocker gets the two lockable buttons and the checkbox, which it disables or
			// checks from the score and tutorial prefs.
			LevelUnlocker unlocker = Make<LevelUnlocker>("LevelUnlocker");
			unlocker.MediumBtn = medium;
			unlocker.HardBtn = hard;
			unlocker.TutorialCheckbox = tutorial;
		});
		Host.Frame();
	}

	/// <summary>
	/// Polls for up to 60 frames. It fails if the level named is not loaded by then.
	/// </summary>
	bool Loads(string level) { return Host.RunUntil(() => Application.loadedLevelName == level, 60); }

	AvatarOptions options;
	AvatarCheckbox fred, gadafi;
	PlayGameButton play;
	BuyAvatarButton buy;
	GUI3DManager avatarGui;

	// The avatar select after the start has set up billing (as Startup does): Fred free, Gadafi to buy.
	void AvatarSelect()
	{
		// Billing is set up before the build. The constructor cleared the singleton, so this is
		// the first Init of the test.
		SolnoLioInApp.Instance.Init("key");
		Host.Build(() =>
		{
			scene = Make<SceneParamsManager>("Params");
			Make<SceneLoader>("Loader").gameObject.AddComponent<CameraFade>();
			GUI3DPanel p = Panel("GUI", out avatarGui);
			options = Make<AvatarOptions>("Avatars");
			options.transform.parent = p.transform;
			// No avatar is selected at first, and the tests expect Play to ignore taps until a
			// checkbox is chosen.
			options.CurrentSelection = "None";
			fred = Item<AvatarCheckbox>(options, 200f, 300f);
			fred.Avatar = "Fred";
			fred.Bio = "Fred, long";
			fred.BioRD = "Fred, short";
			gadafi = Item<AvatarCheckbox>(options, 400f, 300f);
			gadafi.Avatar = "Gadafi";
			gadafi.Bio = "Gandalfi, long";
			gadafi.BioRD = "Gandalfi, short";
			gadafi.Buy = true;
			options.FredPose = Make<GUI3DPanel>("FredPose");
			options.GadafiPose = Make<GUI3DPanel>("GadafiPose");
			options.Bio = Make<GUI3DText>("Bio");
			options.BioRD = Make<GUI3DText>("BioRD");
			options.Name = Make<GUI3DText>("Name");
			options.Play = Make<GUI3DText>("PlayText");
			options.Play.ImageMaterial = new Material { name = "Play" };
			options.BuyTextMaterial = new Material { name = "Buy" };
			options.DisabledTextMaterial = new Material { name = "Disabled" };
			// Play and Buy sit at the same point. Which one takes a tap depends on which of them
			// is checking events after a selection.
			options.PlayButton = play = Item<PlayGameButton>(p, 600f, 100f);
			play.SceneName = "InGame";
			options.BuyButton = buy = Item<BuyAvatarButton>(p, 600f, 100f);
			buy.manager = avatarGui;
			buy.BuyText = options.Play;
			buy.Error = Make<GUI3DPanel>("Error");
			buy.Error.Visible = false;
			Make<GUI3DText>("ErrorText").transform.parent = buy.Error.transform;
		});
		// Two frames let the avatar screen finish its setup before the first tap.
		Host.Frames(2);
	}

	/// <summary>
	/// The message is read from the text child that the build put under the error panel.
	/// </summary>
	string BuyError { get { return buy.Error.GetComponentInChildren<GUI3DText>().Text; } }

	[Fact]
	public void OnAndroidTheRefusedLicenceShowsTheErrorDialogWhoseOKQuitsElsewhereTheListenerGoesOnToCheckOpenFeint()
	{
		// The same scene content is registered for both platform runs.
		Action first = () => { Make<Startup>("Startup"); Make<ARMLicenseListener>("ARMLicenseListener"); };
		Host.Level("StartupScene", first);
		Host.Load("StartupScene");
		Host.Frame();
		// The first frame shows "authorizing..."; on the second the refused licence replaces it
		// with an OK dialog.
		Assert.Contains("authorizing...", Host.Shown);
		Host.Frame();
		Assert.DoesNotContain("authorizing...", Host.Shown);
		Assert.Contains("OK", Host.Shown);
		Host.ClickButton("OK");
		Host.Frame();
		// OK asks the host to quit, but the level does not change.
		Assert.True(Host.QuitCalled);
		Assert.Equal("StartupScene", Application.loadedLevelName);

		Host.Reset(Root);
		// On a Windows player the licence step is skipped, and the first frame already loads
		// CheckOpenFeint.
		Host.SetPlatform(RuntimePlatform.WindowsPlayer);
		Host.Level("StartupScene", first);
		Host.Load("StartupScene");
		Host.Frame();
		Assert.Equal("CheckOpenFeint", Application.loadedLevelName);
	}

	[Fact]
	public void TimeLockAsShippedLoadsDemoExpiredFromAugustOnAndTheStartupSceneBefore()
	{
		Host.Build(() => Make<TimeLock>("TimeLock"));
		Host.Frame();
		// The expected level depends on today's month: August to December give DemoExpired,
		// earlier months StartupScene.
		Assert.Equal(DateTime.Now.Month >= 8 ? "DemoExpired" : "StartupScene", Application.loadedLevelName);
	}

	[Fact]
	public void TheMainMenuAsksForARatingThenShowsThePromotionPopupUntilItIsClosed()
	{
		// Three sessions and two days sit exactly on the thresholds, so the prompt shows, and the
		// promotion popup is not drawn while the prompt is up.
		Assert.True(MainMenu(3, 2));
		Assert.False(popup.renderer.enabled);
		Host.ClickAt(Yes);
		Host.Frame();
		// Yes stores Rated = 1 and opens the market link set on RateUs.
		Assert.Equal(1, PlayerPrefs.GetInt("Rated"));
		Assert.Equal(new[] { "market://details?id=fred" }, Host.OpenedUrls);
		// One frame after the rating, the promotion popup appears and the main GUI stops taking
		// input until Close restores it.
		Host.Frame();
		Assert.True(popup.renderer.enabled);
		Assert.False(main.CheckEvents);
		Tap(close);
		Assert.False(popup.renderer.enabled);
		Assert.True(main.CheckEvents);
	}

	[Fact]
	public void MenuButtonsLoadTheirLevelOrOpenTheirLinkAndRemoveAdsOpensItsPanel()
	{
		// These are assigned inside the build callback and read by the taps after it.
		URLButton url = null;
		PsychobanURLButton psychoban = null;
		BuyTheGameButton buyGame = null;
		RemoveAdsButton removeAds = null;
		NewGameButton newGame = null;
		GUI3DManager gui = null;
		Host.Build(() =>
		{
			Make<SceneLoader>("Loader").gameObject.AddComponent<CameraFade>();
			GUI3DPanel p = Panel("GUI", out gui);
			url = Item<URLButton>(p, 100f, 100f);
			url.AndroidURL = "market://details?id=rf";
			psychoban = Item<PsychobanURLButton>(p, 300f, 100f);
			psychoban.AndroidURL = "market://details?id=psychoban";
			buyGame = Item<BuyTheGameButton>(p, 500f, 100f);
			removeAds = Item<RemoveAdsButton>(p, 700f, 100f);
			removeAds.PopupPanel = Panel("RemoveAdsGUI", out GUI3DManager _);
			removeAds.PopupPanel.Visible = false;
			removeAds.MainGUIManager = gui;
			newGame = Item<NewGameButton>(p, 400f, 300f);
			newGame.SceneName = "SelectLevel";
		});
		Tap(url);
		Tap(psychoban);
		Tap(buyGame);
		// The URLs are expected in tap order. The buy-game button opens its own fixed web address
		// rather than a configured one.
		Assert.Equal(new[] { "market://details?id=rf", "market://details?id=psychoban", "http://www.telvenia.com" }, Host.OpenedUrls);
		Tap(removeAds);
		Assert.True(removeAds.PopupPanel.renderer.enabled);
		Assert.False(gui.CheckEvents);
		// Input is turned back on by hand because the remove-ads panel turned it off, and the next
		// tap needs the main GUI.
		gui.CheckEvents = true;
		Tap(newGame);
		Assert.True(Loads("LoadingScreen"));
		// New Game loads LoadingScreen and leaves its target scene on the SceneParamsManager for
		// the loader to pop.
		Assert.Equal("SelectLevel", ((SceneParamsManager)UnityEngine.Object.FindObjectOfType(typeof(SceneParamsManager))).Pop());
	}

	[Fact]
	public void TheRatePromptWaitsForThreeSessionsAndTwoWholeDaysAndStopsOnceRatedOrRefusedButLaterAsksAgain()
	{
		// Traced case by case: 2 sessions fails the session rule; 1.96 days fails the
		// two-whole-days rule; 3 sessions at 2 days asks.
		Assert.False(MainMenu(2, 5));
		Assert.False(MainMenu(5, 1.96));
		Assert.True(MainMenu(3, 2));
		// Later closes the prompt without writing Rated, so the run at 4 sessions and 3 days asks
		// again.
		Host.ClickAt(Later);
		Host.Frames(2);
		Assert.DoesNotContain("Please Rate This Game!", Host.Shown);
		Assert.False(PlayerPrefs.HasKey("Rated"));
		Assert.True(MainMenu(4, 3));
		// No opens no link, and from then on the prompt stays away even at 5 sessions and 4 days.
		Host.ClickAt(No);
		Host.Frame();
		Assert.Empty(Host.OpenedUrls);
		Assert.False(MainMenu(5, 4));
	}

	[Fact]
	public void ThePromotionPopupShowsOnceADayFirstWithoutDontShowAgainUntilDontShowAgainOrTheDownload()
	{
		// The first run shows the popup without its don't-show-again button; a second run on the
		// same day shows nothing.
		MainMenu(0, 0);
		Assert.True(popup.renderer.enabled);
		Assert.False(dontShow.renderer.enabled || dontShow.CheckEvents);
		MainMenu(0, 0);
		Assert.False(popup.renderer.enabled);
		// A day later the popup returns, now with don't-show-again. Tapping it closes the popup
		// for good, even a day later.
		ADayPassed();
		MainMenu(0, 0);
		Assert.True(popup.renderer.enabled && dontShow.renderer.enabled);
		Tap(dontShow);
		Assert.False(popup.renderer.enabled);
		Assert.True(main.CheckEvents);
		ADayPassed();
		MainMenu(0, 0);
		Assert.False(popup.renderer.enabled);

		// Clears every pref so the download path starts again from a first run.
		PlayerPrefs.DeleteAll();
		MainMenu(0, 0);
		// Download opens its link, gives input back to the main GUI and, like don't-show-again,
		// stops the popup on later days.
		Tap(download);
		Assert.Equal(new[] { "market://details?id=rf" }, Host.OpenedUrls);
		Assert.True(main.CheckEvents);
		ADayPassed();
		MainMenu(0, 0);
		Assert.False(popup.renderer.enabled);
	}

	[Fact]
	public void ResetProgressAsksFirstNoKeepsTheProgressYesDeletesScoresAndTutorialAndDeleteAllWipesEverything()
	{
		// All four progress keys get a value. fxVolume is a setting that the reset must keep.
		string[] progress = { "EasyScore", "MediumScore", "HardScore", "Tutorial" };
		foreach (string key in progress)
			PlayerPrefs.SetInt(key, 700);
		PlayerPrefs.SetFloat("fxVolume", 0.5f);
		GUI3DManager controls = null;
		GUI3DPanel sure = null;
		ResetProgress reset = null;
		YesResetProgressButton yes = null;
		NoResetProgressButton no = null;
		Host.Build(() =>
		{
			reset = Item<ResetProgress>(Panel("Controls", out controls), 400f, 400f);
			sure = Panel("AreYouSure", out GUI3DManager _);
			sure.Visible = sure.CheckEvents = false;
			yes = Item<YesResetProgressButton>(sure, 300f, 200f);
			no = Item<NoResetProgressButton>(sure, 500f, 200f);
			reset.AreYouSurePanel = yes.AreYouSurePanel = no.AreYouSurePanel = sure;
			reset.Controls = yes.Controls = no.Controls = controls;
		});
		// Reset opens the confirmation and blocks the controls; No closes it, unblocks them and
		// keeps every progress key.
		Tap(reset);
		Assert.True(sure.renderer.enabled);
		Assert.False(controls.CheckEvents);
		Tap(no);
		Assert.False(sure.renderer.enabled);
		Assert.True(controls.CheckEvents);
		Assert.True(progress.All(PlayerPrefs.HasKey));
		Tap(reset);
		Tap(yes);
		// After Yes, none of the progress keys remain, but the volume setting is still there.
		Assert.DoesNotContain(progress, PlayerPrefs.HasKey);
		Assert.True(PlayerPrefs.HasKey("fxVolume"));
		// A DeleteAll object wipes every pref within its first frame, the setting included.
		Host.Build(() => Make<DeleteAll>("DeleteAll"));
		Host.Frame();
		Assert.False(PlayerPrefs.HasKey("fxVolume"));
	}

	[Fact]
	public void ALockedLevelShowsItsUnlockPopupAndAnOpenOnePushesTheTutorialFlagAndLevelForTheAvatarSelect()
	{
		// Scores of 0 keep Medium locked, and a tutorial key of 0 leaves the tutorial box checked.
		LevelSelect(0, 0, 0);
		Assert.True(tutorial.Checked);
		Tap(medium);
		Assert.True(medium.UnlockNormalPopup.IsEasingIn);
		// The unlock popup eases in and hides itself again; an empty level name shows that nothing
		// was loaded meanwhile.
		Assert.True(Host.RunUntil(() => !medium.UnlockNormalPopup.Visible, 90));
		Assert.Equal("", Application.loadedLevelName);
		Tap(easy);
		Assert.True(Loads("SelectAvatar_Android"));
		// The avatar select receives the level on top and the tutorial flag under it, and nothing
		// else.
		Assert.Equal(new object[] { "Easy", true }, new[] { scene.Pop(), scene.Pop() });
		Assert.True(scene.IsEmpty);
	}

	[Fact]
	public void MediumOpensFrom650MetresOnEasyHardFrom650OnMediumTheTutorialFlagFollowsItsKeyAndHowToPlayLoadsInGame()
	{
		// 649 metres on Easy is one short of opening Medium, 650 on Medium opens Hard, and
		// tutorial key 1 unchecks the box.
		LevelSelect(649, 650, 1);
		Assert.True(medium.Disabled);
		Assert.False(hard.Disabled);
		Assert.False(tutorial.Checked);
		Tap(hard);
		Assert.True(Loads("SelectAvatar_Android"));
		// The flag pushed is false because the box was unchecked.
		Assert.Equal(new object[] { "Hard", false }, new[] { scene.Pop(), scene.Pop() });
		LevelSelect(650, 649, 0);
		Assert.False(medium.Disabled);
		Assert.True(hard.Disabled);
		Tap(howTo);
		Assert.True(Loads("LoadingScreen"));
		// How to Play goes through LoadingScreen with InGame as its target.
		Assert.Equal("InGame", scene.Pop());
	}

	[Fact]
	public void ChoosingAnAvatarShowsItsNameBioAndPoseAndPlayPushesLevelAvatarAndPlayForInGame()
	{
		AvatarSelect();
		// Params are pushed as the level select leaves them: the tutorial flag first, then the
		// level.
		scene.Push(false);
		scene.Push("Medium");
		Assert.False(play.CheckEvents);
		Tap(fred);
		// Choosing Fred shows his name and his short bio, leaves the long bio empty, and eases his
		// pose in.
		Assert.Equal("Richardson L. Frederick A.K.A \"Fred\"", options.Name.Text);
		Assert.Equal(new[] { "", "Fred, short" }, new[] { options.Bio.Text, options.BioRD.Text });
		Assert.True(options.FredPose.IsEasingIn);
		Tap(play);
		Assert.True(Loads("LoadingScreen"));
		// The five values popped from the top are scene, "Play", avatar, level and tutorial flag,
		// so Play pushes three on top of the two already there.
		Assert.Equal(new object[] { "InGame", "Play", "Fred", "Medium", false }, Enumerable.Range(0, 5).Select(i => scene.Pop()).ToArray());
	}

	[Fact]
	public void APaidAvatarTakesNoPlayUntilBoughtAndOnlyAPurchaseTheTestAllowsRecordsItAndTurnsTheAdsOff()
	{
		// This tablet-sized screen uses the long bio, and the network starts out unreachable.
		Host.SetScreen(1024, 600);
		Host.SetReachability(iPhoneNetworkReachability.NotReachable);
		AvatarSelect();
		Tap(gadafi);
		Assert.Equal("Gandalfi, long", options.Bio.Text);
		// A paid avatar with no network gets the disabled material, and Buy reports the missing
		// connection.
		Assert.Equal("Disabled", options.Play.renderer.material.name);
		Tap(buy);
		Assert.Equal("Error: Please connect to the internet to buy this item.", BuyError);

		Host.SetReachability(iPhoneNetworkReachability.ReachableViaWiFiNetwork);
		Tap(gadafi);
		// With WiFi the label reads Buy, and Play still ignores taps.
		Assert.Equal("Buy", options.Play.Text);
		Assert.Equal("Buy", options.Play.renderer.material.name);
		Assert.False(play.CheckEvents);
		Tap(buy);
		Host.Frames(2);
		// With no purchase answer queued, the store reports the item unavailable, and input comes
		// back.
		Assert.Equal("Error: Item unavailable: " + Gandalfi, BuyError);
		Assert.True(avatarGui.CheckEvents);

		// A cancelled purchase leaves the label at Buy, keeps Buy active and Play off, and records
		// nothing.
		IABAndroid.AnswerNextPurchase(IABAndroid.Answer.Cancelled);
		Tap(buy);
		Host.Frames(2);
		Assert.Equal("Buy", options.Play.Text);
		Assert.True(avatarGui.CheckEvents && buy.CheckEvents && !play.CheckEvents);
		Assert.False(SolnoLioInApp.Instance.IsInAppPurchased(Gandalfi));

		AdMobBanner ads = null;
		// The banner is built before the successful purchase so the test can see it turned off.
		Host.Build(() => ads = Make<AdMobBanner>("Ads"));
		IABAndroid.AnswerNextPurchase(IABAndroid.Answer.Succeeded);
		Tap(buy);
		Host.Frame();
		// For one frame the label reads Buying and all input is blocked. On the next frame Play
		// takes over from Buy.
		Assert.Equal("Buying", options.Play.Text);
		Assert.False(avatarGui.CheckEvents || buy.CheckEvents);
		Host.Frame();
		Assert.Equal("Play", options.Play.Text);
		Assert.True(play.CheckEvents && !buy.CheckEvents);
		Assert.True(SolnoLioInApp.Instance.IsInAppPurchased(Gandalfi));
		Assert.False(ads.enabled);

		// A new run: the "ads" key the purchase wrote keeps the banner off, and the remove-ads panel goes.
		Host.Reset(Root);
		GUI3DPanel removeAds = null;
		Host.Build(() => ads = Make<AdMobBanner>("Ads"));
		Host.Frame();
		Host.Build(() => (removeAds = Make<GUI3DPanel>("RemoveAds")).gameObject.AddComponent<RemoveAdsChecker>());
		Host.Frame();
		Assert.False(ads.enabled);
		// Unity's overloaded == makes a destroyed component compare equal to null, so this checks
		// that the checker removed the panel.
		Assert.True(removeAds == null);
	}

	[Fact]
	public void EscapeGoesFromEachLevelItNamesToItsParentAndQuitsFromTheMainMenu()
	{
		// from and to are paired by index, and every level in either list gets an EscapeButton.
		string[] from = { "Credits", "GameOver", "HowToPlay", "MoreGames", "SelectAvatar_Android", "SelectLevel", "Settings", "ReplayLoader" };
		string[] to = { "MainMenu_Android", "MainMenu_Android", "SelectLevel", "MainMenu_Android", "SelectLevel", "MainMenu_Android", "MainMenu_Android", "MainMenu_Android" };
		foreach (string level in from.Concat(to))
			Host.Level(level, () => Make<EscapeButton>("Escape"));
		for (int i = 0; i < from.Length; i++)
		{
			Host.Load(from[i]);
			Host.Frame();
			Host.PressKey(KeyCode.Escape);
			Host.Frame();
			Assert.Equal(to[i], Application.loadedLevelName);
		}
		// The loop ends on MainMenu_Android without any quit. Escape pressed there is expected to
		// quit.
		Assert.False(Host.QuitCalled);
		Host.Frame();
		Host.PressKey(KeyCode.Escape);
		Host.Frame();
		Assert.True(Host.QuitCalled);

		// Escape on the avatar select drops the tutorial flag and level pushed for it: How to play then starts its round.
		InGameLevel round = InGameLevel.Register();
		Host.Level("SelectLevel", () =>
		{
			Make<EscapeButton>("Escape");
			Make<SceneLoader>("Loader").gameObject.AddComponent<CameraFade>();
			GUI3DPanel p = Panel("GUI", out GUI3DManager _);
			tutorial = Item<GUI3DCheckbox>(p, 400f, 400f);
			easy = Item<EasyButton>(p, 400f, 300f);
			howTo = Item<HowToPlayButton>(p, 100f, 100f);
		});
		Host.Load("SelectLevel");
		Host.Frame();
		Tap(easy);
		Assert.True(Loads("SelectAvatar_Android"));
		// Escape on the avatar select goes back to SelectLevel and drops the pushed level and
		// flag. Without that, How to Play would pop them and would not start a round with an
		// avatar.
		Host.PressKey(KeyCode.Escape);
		Host.Frame();
		Tap(howTo);
		Assert.True(Loads("InGame"));
		Assert.NotNull(round.Avatar);
		InGameLevel.Quit();
	}

	[Fact]
	public void CapturesArePngsOfTheScreenOrAGivenSizeInTheDocumentsFolderAndLoadAndReduceWithTheirSizes()
	{
		Screenshot shot = Screenshot.Instance;
		// The first capture takes the screen size (800 x 480); the second is given 200 x 120.
		shot.Capture("screen.png");
		shot.Capture("small.png", 200, 120);
		byte[] png = File.ReadAllBytes(Path.Combine(Application.persistentDataPath, "screen.png"));
		// The first four bytes are the PNG signature.
		Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, png.Take(4));
		Texture2D screen = shot.LoadCapture("screen.png", 1, 1), small = shot.LoadCapture("small.png", 1, 1);
		Assert.Equal(new[] { 800, 480, 200, 120 }, new[] { screen.width, screen.height, small.width, small.height });
		// ReduceCapture returns the reduced texture and writes it to the target file at the same
		// size.
		Texture2D reduced = shot.ReduceCapture("screen.png", 800, 480, "thumb.png", 100, 60);
		Texture2D thumb = shot.LoadCapture("thumb.png", 1, 1);
		Assert.Equal(new[] { 100, 60, 100, 60 }, new[] { reduced.width, reduced.height, thumb.width, thumb.height });

		// A picture of 128 colours of our own, reduced to 32: each kept pixel comes back as it was.
		Texture2D picture = new Texture2D(16, 8, TextureFormat.RGB24, false);
		// Pixel i lies at x = i % 16, y = i / 16, with red 16 steps per column and green 32 per
		// row.
		picture.SetPixels(Enumerable.Range(0, 128).Select(i => new Color(i % 16 * 16 / 255f, i / 16 * 32 / 255f, 200 / 255f, 1f)).ToArray());
		File.WriteAllBytes(Path.Combine(Application.persistentDataPath, "picture.png"), picture.EncodeToPNG());
		shot.ReduceCapture("picture.png", 16, 8, "half.png", 8, 4);
		Color[] half = shot.LoadCapture("half.png", 1, 1).GetPixels();
		// Halving keeps every other pixel: output j at (j % 8, j / 8) comes from source (2x, 2y).
		// For j = 9 that is source (2, 2), so red 32 and green 64.
		Assert.Equal(Enumerable.Range(0, 32).Select(i => new Color(i % 8 * 32 / 255f, i / 8 * 64 / 255f, 200 / 255f, 1f)), half);

		// On the iPhone the capture is turned in a square and saved at the screen's size in the app's Documents.
		Host.Reset(Path.Combine(Root, "Fred.app"));
		Host.SetPlatform(RuntimePlatform.IPhonePlayer);
		Host.SetScreen(480, 320);
		Directory.CreateDirectory(IPhonePaths.Documents());
		Screenshot.Instance.Capture("iphone.png");
		Texture2D iphone = Screenshot.Instance.LoadCapture("iphone.png", 1, 1);
		// The capture saved on the iPhone keeps the 480 x 320 screen size.
		Assert.Equal(new[] { 480, 320 }, new[] { iphone.width, iphone.height });
	}

	[Fact]
	public void ConfigSceneNamesAndScreenClassesFollowTheScreenSize()
	{
		// Scene names are read fresh on every call, so each SetScreen changes them.
		Func<string[]> names = () => new[] { ConfigParams.SceneMainMenu, ConfigParams.SceneHowToPlay, ConfigParams.SceneBuddyBoxWin };
		Host.SetScreen(480, 320);
		// At 480 x 320 the main menu and buddy-box names differ from the HD ones, but How to Play
		// already uses its HD scene.
		Assert.Equal(new[] { "SceneMenu", "SceneHowToPlayHD", "SceneBuddyBoxWinLD" }, names());
		Host.SetScreen(800, 480);
		Assert.Equal(new[] { "SceneMenuAndroid", "SceneHowToPlayAndroid", "SceneBuddyBoxWinAndroid" }, names());
		Host.SetScreen(960, 640);
		Assert.Equal(new[] { "SceneMenuHD", "SceneHowToPlayHD", "SceneBuddyBoxWin" }, names());
		// 960 x 640 counts as iPhone 4 but not HD; 1024 x 600 counts as HD and as an Android
		// tablet.
		Assert.True(ConfigParams.ScreenIsIPhone4() && !ConfigParams.ScreenIsHD());
		Host.SetScreen(1024, 600);
		Assert.True(ConfigParams.ScreenIsHD() && ConfigParams.ScreenIsAndroidTablet() && !ConfigParams.ScreenIsIPhone4());
	}

	[Fact]
	public void DebugRectanglesDrawTheirOutlineAndTheCrossAlsoItsDiagonals()
	{
		Func<Vector3[], bool> drawn = points =>
		{
			// Every recorded line gives its start and end in order. Unity's Vector3 == compares
			// within a small tolerance.
			Vector3[] ends = Debug.Lines.SelectMany(l => new[] { l.Key, l.Value }).ToArray();
			return ends.Length == points.Length && ends.Zip(points, (x, y) => x == y).All(near => near);
		};
		// The corners of a 4 x 2 rectangle centred at (1, 2, 3) in the XZ plane: x = 1 ± 2, z = 3
		// ± 1.
		Vector3 a = new Vector3(-1f, 2f, 2f), b = new Vector3(-1f, 2f, 4f), c = new Vector3(3f, 2f, 4f), d = new Vector3(3f, 2f, 2f);
		DebugEx.DrawRectCrossXZ(new Vector3(1f, 2f, 3f), 4f, 2f, Color.red);
		// The cross draws the outline a-b-c-d and then the diagonals a-c and b-d.
		Assert.True(drawn(new[] { a, b, b, c, c, d, d, a, a, c, b, d }));
		Debug.Lines.Clear();
		DebugEx.DrawRectXZ(new Vector3(1f, 2f, 3f), 4f, 2f, Color.red);
		Assert.True(drawn(new[] { a, b, b, c, c, d, d, a }));
		Debug.Lines.Clear();
		DebugEx.DrawRect(new Vector3(5f, 5f, 5f), Vector3.up, 1f, 1f, Color.green);
		// For an up normal, the expected endpoints are the four unit directions in this order,
		// without the centre added.
		Assert.True(drawn(new[] { Vector3.forward, Vector3.left, Vector3.left, Vector3.back, Vector3.back, Vector3.right, Vector3.right, Vector3.forward }));
	}

	[Fact]
	public void DebugReadoutsShowFpsDeviceAndShareDialogAndTheirButtonsDoWhatTheySay()
	{
		ReplayManager replay = null;
		RoundTests.LogIn();
		Host.Build(() =>
		{
			Make<FrameCounter>("FrameCounter");
			Make<CheckModel>("CheckModel");
			Make<TestGUI>("TestGUI");
			Make<OFTest>("OFTest");
			replay = Make<ReplayManager>("ReplayManager");
			Make<ReplayButton>("ReplayButton");
		});
		// Four frames of 0.25 s each give the readout 4 fps and 250 ms.
		for (int i = 0; i < 4; i++)
			Host.Frame(0.25f);
		foreach (string text in new[] { "fps: 4 ft: 250 ms", "Model: Stand-in device", "Generation: Unknown", "Share Replay", "Description", "Upload", "Available: True", "User: Player", "Is Logged In: True" })
			Assert.Contains(text, Host.Shown);
		// Text typed into the share dialog shows on later frames.
		Host.Type("My fall");
		Host.Frames(2);
		Assert.Contains("My fall", Host.Shown);

		List<string> log = new List<string>();
		Action<string> keep = log.Add;
		// The listener is attached only around the click, so the log holds just what Check License
		// wrote.
		Debug.Logged += keep;
		Host.ClickButton("Check License");
		Host.Frame();
		Debug.Logged -= keep;
		Assert.Contains("License Auth: False", log);

		// Play undoes a pause: time scale returns to 1, and the replay stops playing.
		Time.timeScale = 0f;
		replay.Playing = true;
		Host.ClickButton("Play");
		Host.Frame();
		Assert.Equal(1f, Time.timeScale);
		Assert.False(replay.Playing);
	}
}
