/*
 * Shows whether the player is signed in to Twitter, and signs out of Facebook and Twitter when
 * clicked. On iPhone and Android, Start shows the logged-in image only when a network is present
 * and the Twitter check reports a session. On other platforms it shows logged out. A click does
 * nothing off those two platforms or without a network.
 */
using UnityEngine;

public class Logout : GUI3DButton
{
    public UnityEngine.Material LoggedIn;
    public UnityEngine.Material LoggedOut;

    private void Start()
    {
        if ((Application.platform == RuntimePlatform.IPhonePlayer) || (Application.platform == RuntimePlatform.Android))
        {
            base.renderer.material = this.LoggedOut;
            this.ImageMaterial = this.LoggedOut;
            if ((iPhoneSettings.internetReachability != iPhoneNetworkReachability.NotReachable) && SolnoLioSocial.TWIsLoggedIn())
            {
                base.renderer.material = this.LoggedIn;
                this.ImageMaterial = this.LoggedIn;
            }
        }
        else
        {
            base.renderer.material = this.LoggedOut;
            this.ImageMaterial = this.LoggedOut;
        }
    }

    public override void OnClick(Vector3 relativePosition)
    {
        if ((Application.platform == RuntimePlatform.IPhonePlayer) || (Application.platform == RuntimePlatform.Android))
        {
            if (iPhoneSettings.internetReachability != iPhoneNetworkReachability.NotReachable)
            {
                Debug.Log("Logging out from social networks!");
                SolnoLioSocial.FBLogout();
                SolnoLioSocial.TWLogout();
                base.renderer.material = this.LoggedOut;
                this.ImageMaterial = this.LoggedOut;
            }
        }
    }
}
