/*
 * Holds game-wide settings as static fields and picks scene names by screen size. Each Scene*
 * property tests Screen.width through the ScreenIs* predicates: widths below 600 get the
 * low-resolution name, widths from 600 to 899 get the Android name, and every other width gets the
 * HD name, so widths from 900 to 1000 also get the HD scene. The gameDialogues property combines a
 * stored flag with the name of the loaded level.
 */
using UnityEngine;

public class ConfigParams
{
	public const string VERSION = "1.1.0";

	public static bool UNLOCKALL;
	public static bool DEMOVERSION;
	public static bool FACEBOOK;
	public static bool OPENFEINT;
	public static bool gameSpeedNormal;

	public static bool ALWAYSFIRSTTIMEWIN = true;

	public static float masterVolume = 1.0f;
	public static float fxVolume = 1.0f;
	public static float musicVolume = 1.0f;
	public static float backgroundVolume = 1.0f;
	public static bool useGameMusic = true;
	public static bool _gameDialogues = true;

	public static string language = "ko";
	public static string appStoreURL = "http://itunes.apple.com/us/app/psychoban/id000000000";
	static string defLanguage = "en";

	public static void GetLanguage()
	{
		language = PlayerPrefs.GetString("PSYCHOLANG");
		if(language != "es" && language != "en")
		{
			language = defLanguage;
		}
		language = "ko";
	}

	/// <summary>
	/// The width bands do not meet. LD is below 600, AndroidRD is 600 to 899 and HD is above 1000,
	/// so a width such as 960 matches none of the three.
	/// </summary>
	public static bool ScreenIsLD()
	{
		return Screen.width < 600;
	}

	public static bool ScreenIsAndroidRD()
	{
		return Screen.width >= 600 && Screen.width < 900;
	}

	public static bool ScreenIsHD()
	{
		return Screen.width > 1000;
	}

	/// <summary>
	/// Only the height is tested, so a screen of any width that is 640 pixels high counts.
	/// </summary>
	public static bool ScreenIsIPhone4()
	{
		return Screen.height == 640;
	}

	public static bool ScreenIsAndroidTablet()
	{
		// Every screen that passes this test also passes ScreenIsHD, since both require a width
		// above 1000.
		return Screen.width > 1000 && Screen.height == 600;
	}

	public static string SceneMainMenu
	{
		get
		{
			if(ScreenIsLD())
			{
				return "SceneMenu";
			}
			if(ScreenIsAndroidRD())
			{
				return "SceneMenuAndroid";
			}
			// Every width of 900 or more reaches this line; for example, 960 fails both tests and
			// loads SceneMenuHD.
			return "SceneMenuHD";
		}
	}

	public static string SceneCredits
	{
		get
		{
			if(ScreenIsLD())
			{
				return "SceneCredits";
			}
			if(ScreenIsAndroidRD())
			{
				return "SceneCreditsAndroid";
			}
			return "SceneCreditsHD";
		}
	}

	public static string SceneExtras
	{
		get
		{
			if(ScreenIsLD())
			{
				return "SceneExtras";
			}
			if(ScreenIsAndroidRD())
			{
				return "SceneExtrasAndroid";
			}
			return "SceneExtrasHD";
		}
	}

	public static string SceneHowToPlay
	{
		get
		{
			// There is no low-resolution branch here, so a width of 480 fails this test and gets
			// SceneHowToPlayHD.
			if(ScreenIsAndroidRD())
			{
				return "SceneHowToPlayAndroid";
			}
			return "SceneHowToPlayHD";
		}
	}

	public static string SceneOptions
	{
		get
		{
			if(ScreenIsLD())
			{
				return "SceneOptions";
			}
			if(ScreenIsAndroidRD())
			{
				return "SceneOptionsAndroid";
			}
			return "SceneOptionsHD";
		}
	}

	public static string SceneLevelSelect
	{
		get
		{
			if(ScreenIsLD())
			{
				return "SceneLevelSelect3D";
			}
			if(ScreenIsAndroidRD())
			{
				return "SceneLevelSelect3DAndroid";
			}
			return "SceneLevelSelect3DHD";
		}
	}

	public static string SceneMoreGames
	{
		get
		{
			if(ScreenIsLD())
			{
				return "SceneMoreGames";
			}
			if(ScreenIsAndroidRD())
			{
				return "SceneMoreGamesAndroid";
			}
			return "SceneMoreGamesHD";
		}
	}

	public static string SceneAchievements
	{
		get
		{
			if(ScreenIsLD())
			{
				return "SceneAchievements";
			}
			if(ScreenIsAndroidRD())
			{
				return "SceneAchievementsAndroid";
			}
			return "SceneAchievementsHD";
		}
	}

	public static string SceneLevelWin
	{
		get
		{
			if(ScreenIsLD())
			{
				return "SceneWinLevelLD";
			}
			if(ScreenIsAndroidRD())
			{
				return "SceneWinLevelAndroid";
			}
			return "SceneWinLevelHD";
		}
	}

	public static string SceneBuddyBoxWin
	{
		get
		{
			if(ScreenIsLD())
			{
				return "SceneBuddyBoxWinLD";
			}
			if(ScreenIsAndroidRD())
			{
				return "SceneBuddyBoxWinAndroid";
			}
			// The fallback name has no HD suffix, unlike most of the scene getters above.
			return "SceneBuddyBoxWin";
		}
	}

	public static string SceneTempleWin
	{
		get
		{
			if(ScreenIsLD())
			{
				return "SceneTempleWinLD";
			}
			if(ScreenIsAndroidRD())
			{
				return "SceneTempleWinAndroid";
			}
			return "SceneTempleWin";
		}
	}

	public static bool gameDialogues
	{
		get
		{
			// Dialogues are forced on while the loaded scene is Level1-1, whatever flag was
			// stored; in any other scene the stored flag decides.
			return Application.loadedLevelName == "Level1-1" || _gameDialogues;
		}
		set
		{
			// Only the stored flag is written, so setting false does not change reads made while
			// Level1-1 is loaded.
			_gameDialogues = value;
		}
	}
}
