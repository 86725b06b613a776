// Stand-in for the AdMob plugin (AdMobAndroid, AdMobAndroidAd): not AdMob, no ad is fetched. It keeps whether a
// banner shows and where, for the host to read. Its screen has the base density (1).
using UnityEngine;

public enum AdMobAndroidAd
{
	phone_320x50
}

public static class AdMobAndroid
{
	public static bool BannerShown;
	public static Vector2 BannerPosition;

	public static void init(string publisherId) { }

	public static void createBanner(AdMobAndroidAd type, float xPos, float yPos)
	{
		BannerShown = true;
		BannerPosition = new Vector2(xPos, yPos);
	}

	public static void destroyBanner() { BannerShown = false; }

	public static float getScreenDensity() { return 1f; }
}
