/*
 * Tests the game's back-end client, FallingFredBackEnd, and the scripts that use it: the replay
 * loader, the best list, star votes, cancel buttons, sharing and BackEndTester. Each test talks to
 * a server from BackEndServer.Start. Parsing tests instead use Canned, which gives every request
 * the same fixed reply or none. The static constructor records the starting statics once, and
 * Restart puts them back before and after each test. Save and Bests wrap the callback API. Until
 * runs frames with short sleeps until the replies have had their effect. Scenes come from
 * Host.Build or registered levels, and buttons are tapped with one pointer-down frame and one
 * pointer-up frame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using BackEndStandIn;
using UnityEngine;
using Xunit;

public class BackEndTests : GameTest
{
	// The back end, the replay info, the social plugins and the share buttons keep their state in statics, as for
	// the life of the app: each test starts them as a new app would and leaves them so. BACKEND_URL is only ever
	// pointed at a server of the tests.
	static Dictionary<FieldInfo, object> initial = new Dictionary<FieldInfo, object>();

	/// <summary>
	/// Runs once, before any test changes these statics, so each recorded value is the one a newly
	/// started app has. Literal (const) fields are skipped because SetValue cannot write them.
	/// </summary>
	static BackEndTests()
	{
		foreach (Type t in new[] { typeof(FallingFredBackEnd), typeof(ReplayInfo), typeof(SolnoLioSocial), typeof(FacebookButton),
			typeof(FacebookAndroid), typeof(FacebookAndroidManager), typeof(TwitterAndroid), typeof(TwitterAndroidManager), typeof(FlurryAndroid) })
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				if (!f.IsLiteral) initial[f] = f.GetValue(null);
	}

	/// <summary>
	/// xUnit makes a new instance for each test, so each test gets its own server. Field
	/// initializers run before the constructor body, so server.Url is ready when BACKEND_URL is
	/// pointed at it.
	/// </summary>
	readonly BackEndServer server = BackEndServer.Start();

	public BackEndTests()
	{
		Restart();
		BackEndConfig.BACKEND_URL = server.Url;
	}

	public override void Dispose()
	{
		// The server is disposed before the statics are put back, and base.Dispose runs last.
		InGameLevel.Quit();
		SolnoLioTests.Restart();
		server.Dispose();
		Restart();
		base.Dispose();
	}

	static void Restart()
	{
		// A collection is replaced by a new empty one of the same type instead of the recorded
		// object. The recorded reference is the same object the field held, so an earlier test's
		// entries would otherwise carry over.
		foreach (KeyValuePair<FieldInfo, object> p in initial)
			p.Key.SetValue(null, p.Value is System.Collections.ICollection ? Activator.CreateInstance(p.Value.GetType()) : p.Value);
	}

	/// <summary>Runs frames a few milliseconds apart until the replies have had their effect.</summary>
	static void Until(Func<bool> done, float dt = 1f / 30f)
	{
		// The condition is checked before each frame. After 400 frames it fails with "no reply". A
		// large dt moves game time past a timeout within a frame or two without waiting that long
		// in real time.
		for (int i = 0; !done(); i++)
		{
			Assert.True(i < 400, "no reply");
			Thread.Sleep(5);
			Host.Frame(dt);
		}
	}

	static void BackEnd() { Host.Build(() => Make<FallingFredBackEnd>("BackEnd")); }

	/// <summary>Uploads as the game does: the link and the file name.</summary>
	static string[] Save(string player, string desc, int dif, string data, float dt = 1f / 30f)
	{
		string[] result = null;
		// On success result is the reply, the link then the file name; on failure it is a
		// one-element array with the error text. So it stays null only while no reply has come.
		FallingFredBackEnd.SaveReplay(player, desc, dif, data, (r, ok, e) => result = ok ? r : new[] { e });
		Until(() => result != null, dt);
		return result;
	}

	/// <summary>The best list as the game gets it, an entry "file|description|player|difficulty", or the failure.</summary>
	static string[] Bests(float dt = 1f / 30f)
	{
		string[] list = null;
		// The callback gives parallel arrays, which are joined by index, so entry i is
		// fn[i]|desc[i]|names[i]|dif[i].
		FallingFredBackEnd.GetBestReplays((fn, desc, names, dif, ok, e) =>
			list = ok ? fn.Select((f, i) => f + "|" + desc[i] + "|" + names[i] + "|" + dif[i]).ToArray() : new[] { e });
		Until(() => list != null, dt);
		return list;
	}

	static GUI3DText Text(string name) { return Make<GUI3DText>(name); }

	static GUI3DPanel Panel(GUI3DManager gui, string name, bool shown)
	{
		GUI3DPanel panel = Make<GUI3DPanel>(name);
		panel.transform.parent = gui.transform;
		// A shown panel is both drawn and takes input; a hidden one does neither.
		panel.Visible = panel.CheckEvents = shown;
		return panel;
	}

	/// <summary>A T of 100 x 40 pixels centred at (x, y) on the panel.</summary>
	static T On<T>(GUI3DPanel panel, float x, float y) where T : Component
	{
		T item = Make<T>(typeof(T).Name);
		item.transform.parent = panel.transform;
		item.transform.position = new Vector3(x, y, 0f);
		item.transform.localScale = new Vector3(100f, 40f, 1f);
		return item;
	}

	/// <summary>
	/// The pointer is put on the object's own position so that the press lands on it. Each change
	/// of pointer state takes one frame.
	/// </summary>
	static void Press(Component o, bool down = true) { Host.SetPointer(o.transform.position, down); Host.Frame(); }
	static void Tap(Component o) { Press(o); Press(o, false); }

	[Fact]
	public void AnUploadGivesTheLinkAndTheFileNameAndTheUpdatedDescriptionIsWhatTheBestListShows()
	{
		BackEnd();
		string[] saved = Save("Fred", "first", 2, "QUJD");
		// The second part of the reply is the file name, and the first is a link that ends with
		// "?replay=" and that name.
		Assert.EndsWith(".ff", saved[1]);
		Assert.EndsWith("?replay=" + saved[1], saved[0]);
		string[] updated = null;
		FallingFredBackEnd.UpdateDesc(saved[1], "second", (r, ok, e) => updated = ok ? r : null);
		Until(() => updated != null);
		// The uploaded difficulty 2 is listed as Medium, and the entry shows the updated
		// description, not "first".
		Assert.Equal(new[] { saved[1] + "|second|Fred|Medium" }, Bests());
	}

	/// <summary>
	/// Set by the build callback each time the level is built, so it holds the play button of the
	/// latest build.
	/// </summary>
	PlayPauseButton play;

	/// <summary>The InGame levels (InGameReplay among them) with a play button on the replay panel.</summary>
	InGameLevel Level(Action<InGameLevel> inGame = null)
	{
		return InGameLevel.Register(l =>
		{
			play = On<PlayPauseButton>(l.ReplayPanel, 300f, 100f);
			play.PlayPauseButtonText = Text("PlayText");
			if (inGame != null) inGame(l);
		});
	}

	[Fact]
	public void ReplayLoaderFetchesTheReplayItsAddressNamesWhichInGameReplayPlaysWithItsDifficultyAndAnUnknownOneShowsNotFound()
	{
		InGameLevel level = Level();
		string data = ReplayTests.Round(level);
		BackEnd();
		string fn = Save("Fred", "", 3, data)[1];
		// The ReplayLoader level is a scene with error and loading texts, a back end and the
		// loader.
		Host.Level("ReplayLoader", () => { Text("Error"); Text("Loading"); Make<FallingFredBackEnd>("BackEnd"); Make<ReplayLoader>("ReplayLoader"); });
		// The address names a file the server does not have, so the loader has to show its error.
		Host.SetSrcValue("http://web.example/ff/?replay=rep_none.ff");
		Host.Load("ReplayLoader");
		Host.Frame();
		GameObject error = GameObject.Find("Error");
		Until(() => error.renderer.enabled);
		Assert.Equal("ERROR: REPLAY NOT FOUND ON SERVER", error.GetComponent<GUI3DText>().Text);
		Assert.False(GameObject.Find("Loading").renderer.enabled);
		Host.SetSrcValue("http://web.example/ff/?replay=" + fn);
		Host.Load("ReplayLoader");
		// The second address names the uploaded file. Difficulty 3 comes back as Hard in
		// ReplayInfo, and the loader moves on to InGameReplay.
		Until(() => Application.loadedLevelName == "InGameReplay");
		Assert.Equal(new[] { fn, data, "Hard" }, new[] { ReplayInfo.filename, ReplayInfo.data, ReplayInfo.difLevel });
		Host.Frame();
		Assert.True(level.ReplayPanel.renderer.enabled && level.ReplayPanel.CheckEvents);
		Assert.Equal(new[] { "Hard", "Hard" }, new[] { level.HiScore.Text, level.Logic.HiScoreShadow.Text });
		// The avatar starts at height 0. After play is tapped and 2.5 s have run it has fallen
		// below -20, and the head's energy is 90.
		Assert.Equal(0f, level.Avatar.Root.transform.position.y);
		Tap(play);
		Host.Run(2.5f);
		Assert.True(level.Avatar.Root.transform.position.y < -20f && level.Part("head").Energy == 90f);
	}

	[Fact]
	public void TheBestListShowsItsEntriesShortenedAndAnEntrysButtonLoadsThatReplayAndInGameReplay()
	{
		InGameLevel level = Level();
		string data = ReplayTests.Round(level);
		BackEnd();
		// The long description and name check the shortening: 22 characters of the description are
		// kept, giving "A description longer t...". The player name keeps 12 characters, giving "A
		// player wit...".
		string older = Save("A player with a long name", "A description longer than the label", 1, data)[1];
		Save("Bob", "Short", 2, "REVG");
		ReplayBestEntriesLoader loader = null;
		ReplayBestEntriesLoaderButton second = null;
		Host.Build(() =>
		{
			GUI3DPanel panel = Panel(Make<GUI3DManager>("GUI"), "Panel", true);
			loader = Make<ReplayBestEntriesLoader>("ReplayBestEntriesLoader");
			loader.replayEntries = new[] { Text("Entry0"), Text("Entry1") };
			loader.replayPlayerEntries = new[] { Text("Player0"), Text("Player1") };
			loader.loading = Text("Loading");
			loader.loadingError = Text("LoadingError");
			second = On<ReplayBestEntriesLoaderButton>(panel, 400f, 200f);
			// Tag 1 ties this button to the second entry. Bob's newer upload is shown first, so
			// this button loads the older replay, uploaded with difficulty 1, which shows as Easy.
			second.tag = 1;
			second.entry = loader.replayEntries[1];
			second.playerEntry = loader.replayPlayerEntries[1];
		});
		Host.Frame();
		Until(() => !loader.IsLoading());
		Assert.Equal(new[] { "Short", "A description longer t...", "Bob", "A player wit..." },
			loader.replayEntries.Concat(loader.replayPlayerEntries).Select(t => t.Text));
		Tap(second);
		Until(() => Application.loadedLevelName == "InGameReplay");
		Assert.Equal(new[] { older, data, "Easy" }, new[] { ReplayInfo.filename, ReplayInfo.data, ReplayInfo.difLevel });
		Host.Frame();
		Assert.True(level.ReplayPanel.renderer.enabled && level.HiScore.Text == "Easy");
	}

	[Fact]
	public void AStarSendsItsVoteForTheReplayShownAndTheRankPanelSlidesAwayForTheBuyPanel()
	{
		BackEnd();
		ReplayInfo.filename = Save("Ann", "old", 1, "QUJD")[1];
		Save("Bob", "new", 1, "REVG");
		RankManager rank = null;
		StarButton[] stars = null;
		Host.Build(() =>
		{
			GUI3DPanel panel = Panel(Make<GUI3DManager>("GUI"), "Panel", true);
			rank = Make<RankManager>("RankManager");
			// The stars are tagged 1 to 5, so tapping stars[3] votes 4 for the replay named in
			// ReplayInfo.filename.
			stars = Enumerable.Range(1, 5).Select(i => { StarButton s = On<StarButton>(panel, 100f * i, 200f); s.tag = i; return s; }).ToArray();
			rank.starRenderes = stars.Select(s => s.gameObject).ToArray();
			rank.rankLabel = new GameObject("Rank");
			rank.buyGame = new GameObject("Buy");
			rank.buyGameButton = new GameObject("BuyButton");
		});
		Tap(stars[3]);
		Host.Run(2.1f);
		// These are the heights the rank label, the first star and the buy objects have reached
		// after the slide.
		Assert.Equal(new[] { -125f, 75f, 84f, 84f }, new[] { rank.rankLabel, stars[0].gameObject, rank.buyGame, rank.buyGameButton }.Select(g => g.transform.position.y));
		Until(() => !FallingFredBackEnd.IsBusy());
		// After the vote, Ann's older replay is listed ahead of Bob's newer one.
		Assert.StartsWith(ReplayInfo.filename + "|old", Bests()[0]);
	}

	[Fact]
	public void CancelAndCancelUploadDropTheRequestSoItsLateReplyChangesNothing()
	{
		GUI3DPanel replay = null, share = null, upload = null;
		CancelButton cancel = null;
		CancelUploadButton cancelUpload = null;
		Host.Build(() =>
		{
			GUI3DManager gui = Make<GUI3DManager>("GUI");
			replay = Panel(gui, "ReplayPanel", false);
			cancel = On<CancelButton>(share = Panel(gui, "SharePanel", true), 200f, 200f);
			cancelUpload = On<CancelUploadButton>(upload = Panel(gui, "UploadingPanel", true), 600f, 200f);
			cancel.SharePanel = share;
			cancelUpload.UploadPanel = upload;
			cancel.ReplayPanel = cancelUpload.ReplayPanel = replay;
			Make<FallingFredBackEnd>("BackEnd");
		});
		// Each request goes out between the press and the lift, so the cancel comes before any reply is read.
		bool called = false;
		Press(cancelUpload);
		FallingFredBackEnd.SaveReplay("Fred", "", 1, "QUJD", (r, ok, e) => called = true);
		Press(cancelUpload, false);
		Press(cancel);
		FallingFredBackEnd.GetBestReplays((f, d, n, df, ok, e) => called = true);
		Press(cancel, false);
		// The condition is always false, so this runs all 40 frames with a 5 ms sleep before each
		// one, giving any late reply time to arrive and be read.
		Host.RunUntil(() => { Thread.Sleep(5); return false; }, 40);
		Assert.False(called || FallingFredBackEnd.IsBusy());
		Assert.False(share.Visible || share.CheckEvents || upload.Visible || upload.CheckEvents);
		Assert.True(replay.CheckEvents);
		// The list is empty, so the cancelled upload left no replay on the server.
		Assert.Empty(Bests());
	}

	[Fact]
	public void AnErrReplyReachesTheCallerAsAFailureWithItsTextAndNoReplyWithinTheTimeoutAsTimeout()
	{
		BackEnd();
		string failure = null;
		FallingFredBackEnd.LoadReplay("rep_none.ff", (r, ok, e) => failure = ok ? "ok" : e);
		Until(() => failure != null);
		Assert.Equal("ERR_FILE_NOT_FOUND", failure);
		// Canned(null) never answers. With dt 61 each frame moves game time by 61 s, so the upload
		// ends as "Timeout" without waiting in real time.
		using (new Canned(null))
			Assert.Equal(new[] { "Timeout" }, Save("Fred", "", 1, "QUJD", 61f));
	}

	[Fact]
	public void AFailedTokenStepReachesEachCallerAndLeavesTheBackEndFree()
	{
		BackEnd();
		// Each of the four requests runs in turn against the same error reply. Checking IsBusy
		// after each one shows that the failure freed the back end for the next request.
		using (new Canned("<err>ERR_X</err>"))
			foreach (Action<CmdDlg> request in new Action<CmdDlg>[] { cb => FallingFredBackEnd.SaveReplay("QUJD", cb),
				cb => FallingFredBackEnd.LoadReplay("f.ff", cb), cb => FallingFredBackEnd.RankReplay("f.ff", 3, cb),
				cb => FallingFredBackEnd.UpdateDesc("f.ff", "d", cb) })
			{
				string failure = null;
				request((r, ok, e) => failure = ok ? "ok" : e);
				Until(() => failure != null);
				Assert.Equal("ERR_X", failure);
				Assert.False(FallingFredBackEnd.IsBusy());
			}
	}

	[Fact]
	public void AFailedBestListHidesLoadingAndShowsTheLoadersError()
	{
		BackEnd();
		ReplayBestEntriesLoader loader = null;
		using (new Canned("<err>ERR_X</err>"))
		{
			Host.Build(() =>
			{
				loader = Make<ReplayBestEntriesLoader>("ReplayBestEntriesLoader");
				loader.replayEntries = new[] { Text("Entry0") };
				loader.replayPlayerEntries = new[] { Text("Player0") };
				loader.loading = Text("Loading");
				loader.loadingError = Text("LoadingError");
			});
			Host.Frame();
			Until(() => !loader.IsLoading());
		}
		// On a failed list the loading text is hidden and the loader's error text is shown.
		Assert.False(loader.loading.renderer.enabled);
		Assert.True(loader.loadingError.renderer.enabled);
	}

	[Fact]
	public void ReplayInitFromAnyOtherAddressShowsItsMessageAndGoesNowhere()
	{
		Host.Level("ReplayInit", () => Make<ReplayInit>("ReplayInit"));
		// Empty ReplayLoader and OtherReplays levels are registered so that a move to either would
		// succeed and show in loadedLevelName. The address is the test server's, so ReplayInit
		// must stay.
		Host.Level("ReplayLoader", () => { });
		Host.Level("OtherReplays", () => { });
		Host.SetSrcValue(server.Url + "?replay=rep_1.ff");
		Host.Load("ReplayInit");
		Host.Frames(5);
		Assert.Equal("ReplayInit", Application.loadedLevelName);
		Assert.Contains("Please, use this application from http://www.studio-site.example/fallingfred/", Host.Shown);
	}

	ShareButton shareButton;
	FacebookButton facebook;
	TwitterButton twitter;
	GUI3DPanel replayPanel, sharePanel, uploadingPanel;
	ReplayManager replays;

	/// <summary>
	/// A Medium round played to its end, then its replay (currentreplay.replay, written by GameLogic at the end) viewed
	/// in InGame as ViewReplayButton opens it, with the share panel and its buttons. Gives the replay as uploaded.
	/// </summary>
	string ShareScene()
	{
		InGameLevel level = Level(l =>
		{
			replayPanel = l.ReplayPanel;
			sharePanel = Panel(l.Gui, "SharePanel", false);
			uploadingPanel = Panel(l.Gui, "UploadingPanel", false);
			shareButton = On<ShareButton>(replayPanel, 100f, 100f);
			shareButton.SharePanel = sharePanel;
			shareButton.ReplayPanel = replayPanel;
			shareButton.ShareText = Text("ShareText");
			facebook = On<FacebookButton>(sharePanel, 100f, 300f);
			twitter = On<TwitterButton>(sharePanel, 300f, 300f);
			facebook.SharePanel = twitter.SharePanel = sharePanel;
			facebook.UploadingPanel = twitter.UploadingPanel = uploadingPanel;
			facebook.ReplayPanel = twitter.ReplayPanel = replayPanel;
			facebook.ErrorText = twitter.ErrorText = Text("ErrorText");
			Make<FallingFredBackEnd>("BackEnd");
		});
		Host.Build(() => Make<SolnoLioSocial>("SolnoLioSocial"));
		// A Medium round is played to its end, then level.Replay opens the replay file that the
		// round's end wrote.
		string data = ReplayTests.Round(level, "Medium");
		level.Replay("currentreplay.replay", "Medium");
		Host.Frame();
		// This message text comes before the link in each post the share buttons make.
		GlobalParameters.Instance.SocialNetworkMessages = new[] { "Look at my fall!" };
		replays = level.ReplayManager;
		return data;
	}

	static string FileOf(string link) { return link.Substring(link.IndexOf("?replay=") + 8); }

	[Fact]
	public void ShareStopsTheReplayAndFacebookPostsTheUploadedReplaysLinkWhichASecondShareReuses()
	{
		string data = ShareScene();
		Tap(play);
		Tap(shareButton);
		Assert.False(replays.Playing);
		Assert.True(sharePanel.Visible && sharePanel.CheckEvents && !replayPanel.CheckEvents);
		Tap(facebook);
		// The description goes into the first text field of the upload window. The uploader shows
		// as Guest in the best list.
		Host.Type("My best fall", 0);
		Host.ClickButton("Upload");
		Until(() => FacebookAndroid.Posts.Count == 1 && !uploadingPanel.Visible);
		string link = GlobalParameters.Instance.LastReplayLink;
		Assert.Equal("Look at my fall! " + link, FacebookAndroid.Posts[0]);
		// The upload is stored with the typed description and the round's difficulty, and loading
		// that file gives back the data the round produced.
		Assert.Equal(new[] { FileOf(link) + "|My best fall|Guest|Medium" }, Bests());
		string[] got = null;
		FallingFredBackEnd.LoadReplay(FileOf(link), (r, ok, e) => got = r);
		Until(() => got != null);
		Assert.Equal(data, got[0]);
		Assert.True(replayPanel.CheckEvents);
		Tap(shareButton);
		Tap(facebook);
		Until(() => FacebookAndroid.Posts.Count == 2);
		Assert.Equal(FacebookAndroid.Posts[0], FacebookAndroid.Posts[1]);
		// The second share posts the same link again, and the best list still holds one replay, so
		// no second upload was made.
		Assert.Single(Bests());
	}

	[Fact]
	public void TwitterUploadsTheReplayThenPostsTheMessageTypedInItsWindowWithTheLink()
	{
		ShareScene();
		Tap(shareButton);
		Tap(twitter);
		Host.Type("Falling", 0);
		Host.ClickButton("Upload");
		// After the upload a second window titled "Twitter share" takes the message that is posted
		// with the link.
		Until(() => Host.Shown.Contains("Twitter share"));
		Host.Type("Watch me fall", 0);
		Host.ClickButton("Publish");
		Until(() => !uploadingPanel.Visible);
		string link = GlobalParameters.Instance.LastReplayLink;
		Assert.Equal("Watch me fall " + link, Assert.Single(TwitterAndroid.Posts));
		Assert.Equal(new[] { FileOf(link) + "|Falling|Guest|Medium" }, Bests());
	}

	[Fact]
	public void BackEndTestersFiveButtonsReachTheServerAndShowWhatItAnswers()
	{
		List<string> log = new List<string>();
		Action<string> add = log.Add;
		// The handler is removed in finally, so later tests do not keep adding to this list.
		Debug.Logged += add;
		try
		{
			Host.Build(() => { Make<FallingFredBackEnd>("BackEnd"); Make<BackEndTester>("BackEndTester"); });
			Host.Type("QUJD", 0);
			Host.ClickButton("Save Replay");
			string fn = null;
			// fn is assigned inside the condition, so it holds the uploaded file name once that
			// name is shown.
			Until(() => (fn = Host.Shown.FirstOrDefault(s => s.StartsWith("rep_") && s.EndsWith(".ff"))) != null);
			Host.Type("", 0);
			Host.ClickButton("Load Replay");
			Until(() => Host.Shown[0] == "QUJD");
			Host.ClickButton("Get Bests Replay");
			Until(() => log.Contains("fn: " + fn + " desc: "));
			Host.ClickButton("Rank Replay");
			Until(() => Host.Shown.Last() == "ERR_FILE_NOT_FOUND");
			Host.ClickButton("Update Desc");
			Until(() => log.Count(l => l == "ERR_FILE_NOT_FOUND") == 2);
		}
		finally { Debug.Logged -= add; }
	}

	/// <summary>Not the stand-in: a server that gives every request the same reply, or none, for the parsing rules.</summary>
	sealed class Canned : IDisposable
	{
		readonly HttpListener listener = new HttpListener();

		public Canned(string reply)
		{
			// Binding a TcpListener to port 0 gets a free port from the system. It is released
			// before the HttpListener takes that port.
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			BackEndConfig.BACKEND_URL = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
			probe.Stop();
			listener.Prefixes.Add(BackEndConfig.BACKEND_URL);
			listener.Start();
			Task.Run(async () =>
			{
				while (true)
				{
					HttpListenerResponse response = (await listener.GetContextAsync()).Response;
					// With no reply the response is never written or closed, so the client waits
					// until its own timeout.
					if (reply == null) continue;
					byte[] body = Encoding.UTF8.GetBytes(reply);
					response.OutputStream.Write(body, 0, body.Length);
					response.Close();
				}
			});
		}

		/// <summary>
		/// Closing the listener makes the pending GetContextAsync fail, which ends the loop's task.
		/// </summary>
		public void Dispose() { listener.Close(); }
	}

	[Theory]
	[InlineData("<tk>t</tk><surl>u</surl><sr>f.ff</sr>", "u", "f.ff")]
	[InlineData("<tk>t</tk><sr>f.ff</sr>", "", "f.ff")] // a missing tag gives an empty result
	[InlineData("<tk>t</tk><sr>f.ff</sr><err>ERR_X</err>", "ERR_X")] // an <err> anywhere fails the whole reply
	[InlineData("<err>ERR_X", "<err>ERR_X")] // with no </err> the whole reply is the failure's text
	public void AReplyIsTheTextInItsTagsOrAFailureWhenItHoldsAnErr(string reply, params string[] result)
	{
		BackEnd();
		using (new Canned(reply))
			Assert.Equal(result, Save("Fred", "", 1, "QUJD"));
	}

	[Theory]
	[InlineData("<rep>a<psep>x<repsep><repsep>b<psep>y<psep><psep>2<repsep>c<psep>z<psep>Cy<psep>9</rep>",
		"a|x|Guest|Easy", "b|y|Guest|Medium", "c|z|Cy|Hard")] // no name is Guest, no difficulty Easy; empty entries dropped
	[InlineData("<rep></rep><err>ERR_X</err>", "ERR_X")]
	[InlineData("<list/>", "Unknown")] // no <rep>
	[InlineData(null, "Timeout")] // no reply in 120 s
	public void TheBestListReplyGivesEntriesWithDefaultsOrAFailure(string reply, params string[] result)
	{
		BackEnd();
		using (new Canned(reply))
			Assert.Equal(result, Bests(reply == null ? 61f : 1f / 30f));
	}
}
