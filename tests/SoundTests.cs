/*
 * Exercises SoundManager and the scene plumbing around it: loading scenes behind music and camera
 * fades, music callbacks and fade-outs, per-type volume and pitch, menu and credits music,
 * orientation, the loading screen and the settings sliders. Each test builds its sound list object
 * with Host.Build and drives time with Host.Run or Host.Frame. It reads AudioSource volume, pitch
 * and play time straight from the named objects, where index 0 is the source the music plays on
 * and index 1 an effect.
 */
using UnityEngine;
using Xunit;

public class SoundTests : GameTest
{
	/// <summary>
	/// Returns the index-th AudioSource on the named object, in the order GetComponents gives them.
	/// </summary>
	static AudioSource Source(string name, int index) { return GameObject.Find(name).GetComponents<AudioSource>()[index]; }

	[Fact]
	public void SceneLoaderWaitsForMusicFadeThenLoadsTheLevelAndIgnoresASecondCall()
	{
		SceneLoader loader = null;
		Host.Build(() =>
		{
			Make<SoundListGameOver>("Sounds");
			loader = Make<SceneLoader>("Loader");
			loader.gameObject.AddComponent<CameraFade>().fadeDuration = 0.5f;
		});
		SoundManager.MusicVolume = 1f;
		SoundManager.PlayMusic(0);
		// After 0.7 s the music is partway down (between 0.2 and 0.4) and GameOver is not yet
		// loaded.
		loader.LoadScene("GameOver", false);
		Host.Run(0.7f);
		// This second call is ignored: GameOver loads within 0.4 s more and is still loaded 2 s
		// later.
		loader.LoadScene("Credits", false);
		Assert.InRange(Source("Sounds", 0).volume, 0.2f, 0.4f);
		Assert.NotEqual("GameOver", Application.loadedLevelName);
		Host.Run(0.4f);
		Assert.Equal("GameOver", Application.loadedLevelName);
		Host.Run(2f);
		Assert.Equal("GameOver", Application.loadedLevelName);
	}

	[Fact]
	public void SceneLoaderWaitsForTheScreenFadeAndGoesThroughTheLoadingScreen()
	{
		SceneLoader loader = null;
		Host.Build(() =>
		{
			loader = Make<SceneLoader>("Loader");
			loader.gameObject.AddComponent<CameraFade>().fadeDuration = 2f;
		});
		// With no second argument the loader goes through LoadingScreen and pushes the target,
		// which arrives as MainMenu_Android.
		loader.LoadScene("MainMenu");
		Host.Run(1.5f);
		Assert.Equal("", Application.loadedLevelName);
		// Nothing loads before the 2 s fade ends; LoadingScreen follows just after.
		Host.Run(0.6f);
		Assert.Equal("LoadingScreen", Application.loadedLevelName);
		Assert.Equal("MainMenu_Android", ((SceneParamsManager)Object.FindObjectOfType(typeof(SceneParamsManager))).Pop());
	}

	[Fact]
	public void FadeOutAllCallsBackAfterItReturnsAndTheTimeHasPassedWithAllStopped()
	{
		Host.Build(() => Make<SoundListSettings>("Sounds"));
		SoundManager.PlayMusic(0);
		bool done = false;
		// The callback is not run inside the call, nor at 0.4 s while the music still plays; by
		// 0.6 s it has run and the music is stopped.
		SoundManager.FadeOutAll(0.5f, () => done = true);
		Assert.False(done);
		Host.Run(0.4f);
		Assert.False(done);
		Assert.True(SoundManager.IsPlayingSound(0));
		Host.Run(0.2f);
		Assert.True(done);
		Assert.False(SoundManager.IsPlayingSound(0));
	}

	[Fact]
	public void IntroMusicCallsBackWhenItEndsAndALoopingMusicNever()
	{
		Host.Build(() => Make<SoundListInGame>("Sounds"));
		int calls = 0;
		// Music 43 ends after about a second and calls back, which starts 42; 42 loops, so its +10
		// callback has not fired after 3 more seconds.
		SoundManager.PlayMusic(43, () => { calls++; SoundManager.PlayMusic(42, () => calls += 10); });
		Host.Run(0.9f);
		Assert.Equal(0, calls);
		Host.Run(0.2f);
		Assert.Equal(1, calls);
		Host.Run(3f);
		Assert.Equal(1, calls);
		Assert.True(SoundManager.IsPlayingSound(42));
		Assert.False(SoundManager.IsPlayingSound(43));
	}

	[Fact]
	public void VolumesAndPitchApplyAtOnceByTypeAndAnIdWithNoClipPlaysNothing()
	{
		Host.Build(() => { Make<SoundListMainMenu>("Menu"); });
		// With only the main menu list built, id 0 has no clip and PlaySound returns -1.
		Assert.Equal(-1, SoundManager.PlaySound(0));
		Host.Build(() => Make<SoundListSettings>("Sounds"));
		SoundManager.FxVolume = SoundManager.MusicVolume = 1f;
		SoundManager.PlayMusic(0);
		// PlaySound returns the source index, and the 50 gives that source a volume of 0.5 while
		// FxVolume is 1.
		Assert.Equal(1, SoundManager.PlaySound(1, 50));
		// Music volume and global pitch reach the sources that are already playing.
		SoundManager.MusicVolume = 0.4f;
		SoundManager.GlobalPitch = 0.5f;
		Assert.Equal(0.4f, Source("Sounds", 0).volume, 3);
		Assert.Equal(0.5f, Source("Sounds", 1).volume, 3);
		Assert.Equal(0.5f, Source("Sounds", 1).pitch, 3);
		SoundManager.GlobalPitch = 1f;
		// The -1 a clipless id returns can be passed to IsPlayingSound, which reports false.
		Assert.Equal(-1, SoundManager.PlaySound(7));
		Assert.False(SoundManager.IsPlayingSound(-1));
	}

	[Fact]
	public void MainMenuReadsTheSavedVolumesAndStartsItsSceneMusic()
	{
		// The saved volumes are read when the menu starts: the music source gets 0.5 and
		// SoundConfig holds 0.3 for effects.
		PlayerPrefs.SetFloat("fxVolume", 0.3f);
		PlayerPrefs.SetFloat("musicVolume", 0.5f);
		AudioSource music = null;
		Host.Build(() =>
		{
			Make<SoundListMainMenu>("Sounds");
			music = Make<SMAudioSourceMainMenu>("Music").gameObject.AddComponent<AudioSource>();
			music.clip = new AudioClip();
			music.playOnAwake = false;
			Make<MainMenuManager>("Menu");
		});
		// playOnAwake is off, so the source only plays because the menu started it in the first
		// frame.
		Host.Frame();
		Assert.True(music.isPlaying);
		Assert.Equal(0.5f, music.volume, 3);
		Assert.Equal(0.3f, SoundConfig.fxVolume, 3);
	}

	[Fact]
	public void CreditsStartTheirMusicOnTheFirstStep()
	{
		AudioSource music = null;
		Host.Build(() =>
		{
			Make<SoundListCredits>("Sounds");
			music = Make<SMAudioSourceCredits>("Music").gameObject.AddComponent<AudioSource>();
			music.clip = new AudioClip();
			music.playOnAwake = false;
			Make<CreditsLogic>("Credits");
		});
		// The credits logic starts its music within the first frame.
		Host.Frame();
		Assert.True(music.isPlaying);
	}

	[Fact]
	public void OrientationFollowsTheDeviceUnlessFrozen()
	{
		Host.Build(() => Make<OrientationChanger>("Orientation"));
		// The screen follows LandscapeRight within a frame.
		Host.SetOrientation(DeviceOrientation.LandscapeRight);
		Host.Frame();
		Assert.Equal(ScreenOrientation.LandscapeRight, Screen.orientation);
		// While frozen, LandscapeLeft is ignored, and unfreezing does not apply it afterwards.
		OrientationChanger.SetFreeze(true);
		Host.SetOrientation(DeviceOrientation.LandscapeLeft);
		Host.Frame();
		OrientationChanger.SetFreeze(false);
		Assert.Equal(ScreenOrientation.LandscapeRight, Screen.orientation);
		// Portrait is not followed either; the screen stays LandscapeRight.
		Host.SetOrientation(DeviceOrientation.Portrait);
		Host.Frame();
		Assert.Equal(ScreenOrientation.LandscapeRight, Screen.orientation);
	}

	[Fact]
	public void TheLoadingScreenLoadsThePushedLevelOnceItsPanelHasEasedIn()
	{
		SceneParamsManager scene = null;
		GUI3DPanel panel = null;
		Host.Level("LoadingScreen", () =>
		{
			panel = Make<GUI3DPanel>("Loading");
			// The panel eases in as soon as the scene starts.
			panel.EaseInOnStart = true;
			Make<LoaderProxy>("LoaderProxy");
		});
		Host.Build(() => scene = Make<SceneParamsManager>("Params"));
		// The target level is pushed before LoadingScreen loads, and the proxy pops it.
		scene.Push("MainMenu_Android");
		Host.Load("LoadingScreen");
		// 0.4 s in, the panel is still easing and the level is unchanged; the main menu loads
		// within 5 frames after that.
		Host.Run(0.4f);
		Assert.True(panel.IsEasingIn);
		Assert.Equal("LoadingScreen", Application.loadedLevelName);
		Assert.True(Host.RunUntil(() => Application.loadedLevelName == "MainMenu_Android", 5));
	}

	[Fact]
	public void VolumeSlidersSetTheVolumesLiveWithAClickAtMostEveryTenthOfASecondAndBackToMenuSavesThem()
	{
		// Both volumes start at 1, so the fx slider reads 100 once set up.
		SoundConfig.fxVolume = SoundConfig.musicVolume = 1f;
		FxVolumeSlider fx = null;
		MusicVolumeSlider music = null;
		SettingsBackToMenu back = null;
		Host.Build(() =>
		{
			Make<SoundListSettings>("Sounds");
			Make<SceneLoader>("Loader").gameObject.AddComponent<CameraFade>();
			GUI3DPanel p = Panel("GUI", out GUI3DManager _);
			fx = Item<FxVolumeSlider>(p, 400f, 300f);
			music = Item<MusicVolumeSlider>(p, 400f, 200f);
			back = Item<SettingsBackToMenu>(p, 400f, 100f);
		});
		// Half a second lets the sliders read their starting values.
		Host.Run(0.5f);
		Assert.Equal(100, fx.Progress);
		SoundManager.PlayMusic(0);
		// Pressing at x 370 on the fx slider centred at 400 sets 0.2 and plays a click from time
		// 0; moving to 380 sets 0.3, so 10 units make a tenth.
		Host.SetPointer(new Vector2(370f, 300f), true);
		Host.Frame();
		Assert.Equal(0.2f, SoundConfig.fxVolume, 3);
		Assert.Equal(0.2f, SoundManager.FxVolume, 3);
		Assert.Equal(0f, Source("Sounds", 1).time, 3);
		Host.SetPointer(new Vector2(380f, 300f), true);
		// At 0.05 s the click is still running with no restart; 0.06 s more passes the tenth of a
		// second and the click restarts at 0.
		Host.Frame(0.05f);
		Assert.Equal(0.3f, SoundManager.FxVolume, 3);
		Assert.Equal(0.05f, Source("Sounds", 1).time, 3);
		Host.Frame(0.06f);
		Assert.Equal(0f, Source("Sounds", 1).time, 3);
		Host.SetPointer(new Vector2(380f, 300f), false);
		Host.Frame();
		// A tap at the music slider's centre sets 0.5 at once on the music source.
		Tap(music);
		Assert.Equal(0.5f, SoundConfig.musicVolume, 3);
		Assert.Equal(0.5f, Source("Sounds", 0).volume, 3);
		// Back saves both volumes to prefs and returns to the main menu through the loader.
		Tap(back);
		Assert.Equal(0.3f, PlayerPrefs.GetFloat("fxVolume"), 3);
		Assert.Equal(0.5f, PlayerPrefs.GetFloat("musicVolume"), 3);
		Assert.True(Host.RunUntil(() => Application.loadedLevelName == "MainMenu_Android", 60));
	}
}
