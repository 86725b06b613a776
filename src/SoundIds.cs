/// <summary>
/// Enums for sound types and for the sound ids of each scene. Each id's number is its position in
/// its list. If these values are passed to SoundManager, which indexes the current table by number,
/// then reordering or inserting members shifts every later id.
/// </summary>
public enum SndType
{
	/// <summary>
	/// SoundManager.Set scales SND_MUSIC entries by MusicVolume and any other type by FxVolume.
	/// </summary>
	SND_FX,
	SND_MUSIC
}

public enum SndIdInGame
{
	/// <summary>
	/// This is id zero, separate from the SndType member of the same name.
	/// </summary>
	SND_MUSIC,
	SND_HIT1,
	SND_HIT2,
	SND_HIT3,
	SND_HIT4,
	SND_HIT5,
	SND_OUCH1,
	SND_OUCH2,
	SND_OUCH3,
	SND_OUCH4,
	SND_OUCH5,
	SND_OUCH6,
	SND_OUCH7,
	SND_OUCH8,
	SND_OUCH9,
	SND_OUCH10,
	SND_OUCH11,
	SND_OUCH12,
	SND_ENGINE,
	SND_CRACK1,
	SND_CRACK2,
	SND_CRACK3,
	SND_CRACKANDBLOOD,
	SND_WINDLOOP,
	SND_WIND1,
	SND_YAHOO1,
	SND_YAHOO2,
	SND_COLLECT,
	SND_FRED,
	SND_ACHIEVEMENT,
	SND_FLAMES,
	SND_SAW,
	SND_CRATER,
	SND_GAGAHIT1,
	SND_GAGAHIT2,
	SND_GAGAHIT3,
	SND_GAGAHIT4,
	SND_GAGAYAHOO,
	SND_METALOUCH1,
	SND_METALOUCH2,
	SND_METALOUCH3,
	SND_METALYAHOO,
	MUS_METAL,
	MUS_METAL_INTRO,
	SND_ZOMBIEHIT1,
	SND_ZOMBIEHIT2,
	SND_ZOMBIEHIT3,
	SND_ZOMBIEYAHOO
}

public enum SndIdGameOver
{
	MUS_GAMEOVER
}

public enum SndIdMainMenu
{
	MUS_INTRO
}

public enum SndIdSelectLevel
{
	MUS_SELECTLEVEL
}

public enum SndIdSettings
{
	MUS_SETTINGS,
	SND_CLICK
}

public enum SndIdCredits
{
	MUS_CREDITS
}
