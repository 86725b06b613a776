/*
 * Shows, moves or removes an AdMob banner on Android as the player changes scenes. Start turns the
 * component off when there is no network or when a stored purchase record matches. Otherwise it
 * initialises the ad plugin with the publisher id. FixedUpdate then polls the loaded scene name,
 * once per scene change, and acts on it. In InGame it puts a banner at the top during a replay and
 * at the bottom otherwise. In every other scene it destroys the banner. Disable removes the banner
 * and stops the polling.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public class AdMobBanner : MonoBehaviour
{
    public string adMobPublisherId;
    private bool lastOnTop;
    /// <summary>
    /// Scene handled by the last banner change. FixedUpdate compares it against the loaded scene so
    /// the banner is created or destroyed once per switch, not on every step.
    /// </summary>
    private string lastScene = string.Empty;

    private void Start()
    {
        if (!((iPhoneSettings.internetReachability == iPhoneNetworkReachability.NotReachable) || this.CheckBuy()))
        {
            AdMobAndroid.init(this.adMobPublisherId);
        }
        else
        {
            // A disabled behaviour gets no FixedUpdate calls, so no banner is placed while it
            // stays disabled.
            base.enabled = false;
        }
    }

    public void Disable()
    {
        AdMobAndroid.destroyBanner();
        base.enabled = false;
    }

    private void FixedUpdate()
    {
        // lastScene only moves forward while online, so a scene change made offline is still
        // handled once the network comes back.
        if ((this.lastScene != Application.loadedLevelName) && (iPhoneSettings.internetReachability != iPhoneNetworkReachability.NotReachable))
        {
            float density;
            GameLogic logic;
            if (Application.loadedLevelName == "InGame")
            {
                logic = UnityEngine.Object.FindObjectOfType(typeof(GameLogic)) as GameLogic;
                if ((logic != null) && logic.playingReplay)
                {
                    UnityEngine.Debug.Log("Show banners on top");
                    density = AdMobAndroid.getScreenDensity();
                    // The banner is 320 density-independent units wide, so x centres it: on a
                    // 480-pixel-wide screen at density 1.5, 240 - 240 = 0.
                    AdMobAndroid.createBanner(AdMobAndroidAd.phone_320x50, (Screen.width / 2) - (160f * density), 0f);
                }
                else
                {
                    UnityEngine.Debug.Log("Show banners on bottom");
                    density = AdMobAndroid.getScreenDensity();
                    // y puts the 50-unit-high banner flush with the bottom edge: on an
                    // 800-pixel-high screen at density 1.5, 800 - 75 = 725.
                    AdMobAndroid.createBanner(AdMobAndroidAd.phone_320x50, (Screen.width / 2) - (160f * density), Screen.height - (50f * density));
                }
            }
            else
            {
                UnityEngine.Debug.Log("Hide banners");
                AdMobAndroid.destroyBanner();
            }
            this.lastScene = Application.loadedLevelName;
        }
    }

    private bool isTablet()
    {
        // Either side reaching 1000 pixels counts as a tablet: 1024x600 qualifies, 960x640 does
        // not.
        if ((Screen.width >= 1000) || (Screen.height >= 1000))
        {
            return true;
        }
        return false;
    }

    private bool CheckBuy()
    {
        // One number is drawn from a fixed seed, so every run gives the same value; the caller's
        // seed is then restored so the game's other random sequences are left undisturbed.
        int seed = UnityEngine.Random.seed;
        UnityEngine.Random.seed = 9385726;
        int num2 = UnityEngine.Random.Range(0, 0x3b9ac9ff);
        UnityEngine.Random.seed = seed;
        string str = num2.ToString();
        string str2 = this.Encrypt(str);
        // Returns true only on an exact match. A missing key reads as an empty string, which
        // cannot equal the hyphenated hash text.
        if (PlayerPrefs.GetString("ads", string.Empty) == str2)
        {
            return true;
        }
        return false;
    }

    public string Encrypt(string str)
    {
        string str2 = string.Empty;
        byte[] bytes = null;
        byte[] buffer2 = null;
        MD5 md = new MD5CryptoServiceProvider();
        // The device's unique identifier is appended, so the same input hashes differently on each
        // device; BitConverter.ToString then formats the 16 MD5 bytes as uppercase hex pairs
        // joined by hyphens.
        bytes = Encoding.Default.GetBytes(str + iPhoneSettings.uniqueIdentifier);
        buffer2 = md.ComputeHash(bytes);
        str2 = BitConverter.ToString(buffer2);
        return str2;
    }
}
