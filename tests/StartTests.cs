/*
 * Two tests drive scenes through the host: one expects Startup to register a billing handler and
 * reach the main menu within two frames, the other checks the parameter stack's last-first order,
 * locking and survival across loads.
 */
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
	[Fact]
	public void StartupInitialisesBillingThenLoadsTheMainMenu()
	{
		// Clearing the static event means the later NotNull check passes only if Startup
		// subscribes during this test.
		IABAndroidManager.billingSupportedEvent = null;
		Host.Level("StartupScene", () => Make<Startup>("Startup"));
		Host.Load("StartupScene");
		Host.Frames(2);
		Assert.NotNull(IABAndroidManager.billingSupportedEvent);
		Assert.Equal("MainMenu_Android", Application.loadedLevelName);
	}

	[Fact]
	public void SceneParamsStackPopsLastFirstDropsPushesWhileLockedAndSurvivesLevelLoads()
	{
		SceneParamsManager manager = null;
		Host.Build(() => manager = Make<SceneParamsManager>("Params"));
		manager.Push("Easy");
		manager.Lock();
		manager.Push("dropped");
		manager.Unlock();
		manager.Push("Fred");
		Host.Load("InGame");
		Assert.Same(manager, Object.FindObjectOfType(typeof(SceneParamsManager)));
		Assert.Equal("Fred", manager.Pop());
		Assert.Equal("Easy", manager.Pop());
		Assert.True(manager.IsEmpty);
	}
}
