/*
 * Keeps Facebook, Twitter and Flurry initialised while a network is present. The object survives
 * scene loads. On a physics step with a network it initialises all three once. Losing the network
 * clears the flag, so all three are initialised again when it returns.
 */
using System;
using UnityEngine;

public class SocialInitializer : MonoBehaviour
{
    private bool initialized;
    private bool isKorean;

    private void Start()
    {
        UnityEngine.Object.DontDestroyOnLoad(this);
        this.isKorean = UnityEngine.Object.FindObjectOfType(typeof(ARMLicenseListener)) != null;
    }

    private void FixedUpdate()
    {
        if (!this.initialized && (iPhoneSettings.internetReachability != iPhoneNetworkReachability.NotReachable))
        {
            SolnoLioSocial.FBInit("YOUR_FACEBOOK_APP_ID");
            SolnoLioSocial.TWInit("YOUR_TWITTER_CONSUMER_KEY", "YOUR_TWITTER_CONSUMER_SECRET");
            SolnoLioFlurry.OnStartSession("YOUR_FLURRY_API_KEY");
            this.initialized = true;
        }
        else if (iPhoneSettings.internetReachability == iPhoneNetworkReachability.NotReachable)
        {
            this.initialized = false;
        }
    }
}
