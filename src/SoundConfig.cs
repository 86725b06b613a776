/// <summary>
/// The volumes of the settings (0 to 1), kept in PlayerPrefs as fxVolume and musicVolume.
/// </summary>
public static class SoundConfig
{
    public static float fxVolume = 1f;
    public static float musicVolume = 1f;
}
