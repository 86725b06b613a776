/*
 * Buy button for the avatar screen. On click it either shows the error panel with BuyError, or
 * starts a store purchase of AvatarOptions.ProductId. A purchase locks all GUI input and animates
 * a 'Buying' label until one of three callbacks unlocks it. On success it refreshes AvatarOptions,
 * logs an analytics event, stores a hashed key under the 'ads' preference and disables the ad
 * banner.
 */
using UnityEngine;
using System.Collections.Generic;

public class BuyAvatarButton : GUI3DInteractiveObject {
	public const string EventName = "BuyCharacter";
	
	public GUI3DManager manager;
	/// <summary>
	/// Seconds between steps of the 'Buying' dot animation.
	/// </summary>
	public float Timer = 0.4f;
	public GUI3DText BuyText;
	public GUI3DPanel Error;
	
	/// <summary>
	/// Set by AvatarOptions when a purchase is not possible. Clicks then show BuyError instead of
	/// buying.
	/// </summary>
	public bool Disabled;
	public string BuyError;
	
	private AvatarOptions options;
	private bool isBuying;
	private int count;
	private float timer;
	private GUI3DText errorText;
	
	void Start() {
		options = FindObjectOfType(typeof(AvatarOptions)) as AvatarOptions;
		errorText = Error.GetComponentInChildren<GUI3DText>();
	}
	
	void FixedUpdate () {
		if(isBuying) {
			timer += Time.fixedDeltaTime;
			// Every Timer seconds the label is rebuilt with count dots. count cycles 0, 1, 2, 3
			// and back to 0, giving 'Buying' up to 'Buying...'. Subtracting Timer keeps the
			// leftover time, so the pace does not drift.
			if(timer >= Timer) {
				BuyText.Text = "Buying";
				timer -= Timer;
				for(int i = 0; i < count; i++) {
					BuyText.Text+= ".";
				}
				count++;
				if(count > 3) count = 0;
			}			
		}
	}
	
	public override void OnClick (Vector3 relativePosition)
	{
		if(Disabled) {
			// The error text is set only when the panel opens, so clicks while it is already
			// showing change nothing.
			if(!Error.IsShowing) {
				Error.StartEaseIn();
				errorText.Text = "Error: " + BuyError;
			}
		} else {
			// Both the manager and this button stop taking input until a store callback turns them
			// back on.
			manager.CheckEvents = false;
			isBuying = true;
			CheckEvents = false;
			BuyText.Text = "Buying";
			SolnoLioInApp.Instance.Buy(options.ProductId, 1, OnSuccess, OnError, OnCancel);
		}
	}
	
	private void OnSuccess(string productId, string receipt, int quantity) {
		Debug.Log("Success! " + productId);
		manager.CheckEvents = true;
		BuyText.Text = "Play";
		options.UpdateData();
		isBuying = false;
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add("Compra", productId);
		SolnoLioFlurry.LogEvent("EventWithParams", dictionary);
		
		// The key comes from a fixed seed, so it is the same value on every purchase. The caller's
		// seed is saved and restored, so other random sequences continue unaffected.
		int rand = UnityEngine.Random.seed;
		UnityEngine.Random.seed = 9385726;
		int random = UnityEngine.Random.Range(0, 999999999);
		UnityEngine.Random.seed = rand;
		string key = random.ToString();
		
		PlayerPrefs.SetString("ads", Encrypt(key));
		AdMobBanner banner = FindObjectOfType(typeof(AdMobBanner)) as AdMobBanner;
		if(banner != null)
			banner.Disable();
	}
	
	/// <summary>
	/// Returns the MD5 digest of the string joined with the device's unique identifier.
	/// BitConverter formats it as uppercase hex pairs separated by hyphens. It is a one-way hash.
	/// </summary>
	public string Encrypt(string str) {
		Debug.Log("Encrypt");
		
		string hash = string.Empty;
		byte[] bytes = null;
		byte[] result = null;
		System.Security.Cryptography.MD5 md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
		
		bytes = System.Text.Encoding.Default.GetBytes (str + iPhoneSettings.uniqueIdentifier);
		result = md5.ComputeHash (bytes);
		hash = System.BitConverter.ToString (result);
		
		Debug.Log("Result computed");
		
		return hash;
	}
	
	/// <summary>
	/// Restores input and the 'Buy' label, and shows the store's error message in the error panel.
	/// </summary>
	private void OnError(string error) {
		manager.CheckEvents = true;
		BuyText.Text = "Buy";
		Error.StartEaseIn();
		errorText.Text = "Error: " + error;
		CheckEvents = true;
		isBuying = false;
	}
	
	/// <summary>
	/// Cancelling restores input the same way as an error, but shows no panel.
	/// </summary>
	private void OnCancel(string error) {
		manager.CheckEvents = true;
		BuyText.Text = "Buy";
		CheckEvents = true;
		isBuying = false;
	}
}
