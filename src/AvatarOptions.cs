/*
 * Drives the avatar selection screen. When a checkbox in the option group changes, OnOptionChanged
 * passes its avatar id, bio texts and buy flag to UpdateData. UpdateData writes the bio text for
 * the screen width, eases the matching pose panel in and the previous one out, and sets up the
 * Play and Buy buttons. There are two display modes: if the Bio and BioRD text objects are
 * assigned, their text is rewritten; otherwise prebuilt per-character objects are shown or hidden
 * by renderer. CheckBuy decides whether the avatar is owned and leaves ProductId set, and
 * BuyAvatarButton reads that field.
 */
using UnityEngine;

public class AvatarOptions : GUI3DOption {
	
	public GUI3DPanel FredPose;	
	public GUI3DPanel DummyPose;
	public GUI3DPanel GadafiPose;
	public GUI3DPanel OsamaPose;
	public GUI3DPanel LadyGagaPose;
	public GUI3DPanel MetalPose;
	public GUI3DPanel JustinPose;
	public GUI3DText Bio;
	public GUI3DText BioRD;
	public GUI3DText Name;
	public GUI3DObject FredBio;
	public GUI3DObject FredBioRD;
	public GUI3DObject FredName;
	public GUI3DObject DummyBio;
	public GUI3DObject DummyBioRD;
	public GUI3DObject DummyName;
	
	public Material DisabledTextMaterial;
	public Material BuyTextMaterial;
	public GUI3DText Play;
	public GUI3DInteractiveObject PlayButton;
	public GUI3DInteractiveObject BuyButton;
	
	/// <summary>
	/// Avatar id currently shown. UpdateData switches pose and name only when a new id differs from
	/// this one, so repeating the same id only refreshes the bio and the buttons.
	/// </summary>
	public string CurrentSelection;
	/// <summary>
	/// Play's material as captured at Start. It is restored whenever Play becomes usable again
	/// after showing the buy or disabled material.
	/// </summary>
	private Material enabledTextMaterial;
	/// <summary>
	/// Pose panel currently eased in, kept so the next selection can ease it out. It is null before
	/// the first selection and after 'None'.
	/// </summary>
	private GUI3DPanel lastPose;
	
	
	private bool firstUpdate = true;
	
	/// <summary>
	/// Buy flag of the last applied selection. The parameterless UpdateData reuses it after a
	/// purchase.
	/// </summary>
	private bool buy;
	
	/// <summary>
	/// Set by CheckBuy to the store id of the current avatar, or to empty when the avatar has no
	/// product. BuyAvatarButton passes it to the store.
	/// </summary>
	public string ProductId = string.Empty;
	
	private bool canMakePayments;
	
	void Start() {
		// Captures Play's starting material before any selection swaps it.
		if(Play != null)
			enabledTextMaterial = Play.ImageMaterial;
			
		canMakePayments = SolnoLioInApp.Instance.CanMakePayments();
	}
	
	void Update () {
		// Initial layout runs once, on the first frame. Without the shared text objects, it shows
		// the 'Fred' name and the bio object variant that UpdateData would pick for that
		// character.
		if(firstUpdate) {
			if(Bio == null || BioRD == null) {
				FredName.renderer.enabled = true;
				DummyName.renderer.enabled = false;
				// Screens at least 1024 pixels wide use the Bio objects; narrower screens use the
				// BioRD objects.
				if(Screen.width >= 1024) {
					FredBio.renderer.enabled = true;
					DummyBio.renderer.enabled = false;
					FredBioRD.renderer.enabled = false;
					DummyBioRD.renderer.enabled = false;
				}
				else {
					FredBioRD.renderer.enabled = true;
					DummyBioRD.renderer.enabled = false;
					FredBio.renderer.enabled = false;
					DummyBio.renderer.enabled = false;
				}
			}
			// Acts only when Bio and BioRD exist, because the parameterless overload checks for
			// them.
			UpdateData();
			firstUpdate = false;
		}
	}
	
	protected override void OnOptionChanged (GUI3DCheckbox current)
	{
		// Assumes every checkbox in this option group is an AvatarCheckbox; any other type throws
		// on this cast.
		AvatarCheckbox checkbox = (AvatarCheckbox)current;
		UpdateData(checkbox.Avatar, checkbox.Bio, checkbox.BioRD, checkbox.Buy);
	}
	
	/// <summary>
	/// Re-applies the current selection, texts and buy flag. Because the avatar passed equals
	/// CurrentSelection, pose and name stay as they are and only the bio and the buttons are
	/// refreshed.
	/// </summary>
	public void UpdateData() {
		if(Bio != null && BioRD != null)
		UpdateData(CurrentSelection, Bio.Text, BioRD.Text, buy);
	}
	
	/// <summary>
	/// Works in three steps: bio text, then pose and name if the avatar changed, then Play and Buy
	/// button state.
	/// </summary>
	public void UpdateData(string avatar, string bio, string bioRd, bool buy) {
		this.buy = buy;
		
		// Empty bio strings leave the current text untouched. Otherwise the unused variant is
		// cleared so that only one bio shows.
		if(Bio != null && BioRD != null && bio != string.Empty && bioRd != string.Empty) {
			if(Screen.width >= 1024) {
				Bio.Text = bio;
				BioRD.Text = string.Empty;
			}
			else {
				Bio.Text = string.Empty;
				BioRD.Text = bioRd;
			}
		}
		
		// An id that matches no case still becomes CurrentSelection, but the pose, name and
		// lastPose stay unchanged.
		if(this.CurrentSelection != avatar) {
			CurrentSelection = avatar;
			switch(CurrentSelection) {
			case "Fred":
			// Both ids share one pose panel and the same object-toggling path; only the Name text
			// differs.
			case "ZombieFred":
				if(Name != null) {
				if(CurrentSelection == "Fred")
					Name.Text = "Richardson L. Frederick A.K.A \"Fred\"";
				else
					Name.Text = "Richardson Z. Maggotworth AKA \"Fred\"";
				}
				else {
					// Without the shared Name text, this character's prebuilt name and bio objects
					// are shown and the other character's are hidden. Only these two characters
					// have such objects.
					FredName.renderer.enabled = true;
					DummyName.renderer.enabled = false;
					if(Screen.width >= 1024) {
						FredBio.renderer.enabled = true;
						DummyBio.renderer.enabled = false;
						FredBioRD.renderer.enabled = false;
						DummyBioRD.renderer.enabled = false;
					}
					else {
						FredBioRD.renderer.enabled = true;
						DummyBioRD.renderer.enabled = false;
						FredBio.renderer.enabled = false;
						DummyBio.renderer.enabled = false;
					}
				}
				FredPose.StartEaseIn();
				if(lastPose != null)
					lastPose.StartEaseOut();
				lastPose = FredPose;
			break;
			
			case "Dummy":
				if(Name != null) {
					Name.Text = "Doctor Crash T. Dummy";
					Debug.Log(avatar);
				}
				else {
					FredName.renderer.enabled = false;
					DummyName.renderer.enabled = true;
					if(Screen.width >= 1024) {
						FredBio.renderer.enabled = false;
						DummyBio.renderer.enabled = true;
						FredBioRD.renderer.enabled = false;
						DummyBioRD.renderer.enabled = false;
					}
					else {
						FredBioRD.renderer.enabled = false;
						DummyBioRD.renderer.enabled = true;
						FredBio.renderer.enabled = false;
						DummyBio.renderer.enabled = false;
					}
				}
				DummyPose.StartEaseIn();
				if(lastPose != null)
					lastPose.StartEaseOut();
				lastPose = DummyPose;
			break;
			
			case "Gadafi":
				if(Name != null)
				Name.Text = "M. Gandalfi";
				GadafiPose.StartEaseIn();
				if(lastPose != null)
					lastPose.StartEaseOut();
				lastPose = GadafiPose;
			break;
			
			case "Osama":
				if(Name != null)
				Name.Text = "Ogama Ben Ladder";
				OsamaPose.StartEaseIn();
				if(lastPose != null)
					lastPose.StartEaseOut();
				lastPose = OsamaPose;
				break;
			
			case "LadyGaga":
				if(Name != null)
				Name.Text = "Emotika Diva";
				LadyGagaPose.StartEaseIn();
				if(lastPose != null)
					lastPose.StartEaseOut();
				lastPose = LadyGagaPose;
				break;
			
			// Shares the pose panel of the previous case. Only the name text here and the product
			// id in CheckBuy differ.
			case "LadyGaga_Android":
				if(Name != null)
				Name.Text = "Blondie \"Gigi\" Lala";
				LadyGagaPose.StartEaseIn();
				if(lastPose != null)
					lastPose.StartEaseOut();
				lastPose = LadyGagaPose;
				break;
			
			case "Metal":
				if(Name != null)
				Name.Text = "Outrageous B.";
				MetalPose.StartEaseIn();
				if(lastPose != null)
					lastPose.StartEaseOut();
				lastPose = MetalPose;
			break;
			
			case "Justin":
				if(Name != null)
				Name.Text = "Martin Castor";
				JustinPose.StartEaseIn();
				if(lastPose != null)
					lastPose.StartEaseOut();
				lastPose = JustinPose;
			break;
			
			// 'None' eases out the last pose without easing another in, and the button code below
			// then disables Play.
			case "None":
				if(Name != null)
				Name.Text = string.Empty;
				if(lastPose != null)
					lastPose.StartEaseOut();
				lastPose = null;
			break;
			}
		}
		
		// For purchasable avatars, the Play label doubles as the buy prompt. An owned avatar gets
		// a working Play button; an unowned one shows 'Buy', and BuyButton takes the clicks.
		if(buy) {
			if(CheckBuy(CurrentSelection)) {
				Play.Text = "Play";
				Play.renderer.material = enabledTextMaterial;
				PlayButton.CheckEvents = true;
				BuyButton.CheckEvents = false;
			} else {
				BuyButton.CheckEvents = true;
			
				Play.Text = "Buy";
				// Buying is offered only when the network is reachable and payments are allowed.
				// Otherwise BuyButton still takes clicks but is marked Disabled, so a click shows
				// BuyError instead of starting a purchase.
				if(iPhoneSettings.internetReachability != iPhoneNetworkReachability.NotReachable && SolnoLioInApp.Instance.CanMakePayments()) {
					Play.renderer.material = BuyTextMaterial;
					PlayButton.CheckEvents = false;
					((BuyAvatarButton)BuyButton).Disabled = false;
				}
				else {
					Play.renderer.material = DisabledTextMaterial;
					PlayButton.CheckEvents = false;
					((BuyAvatarButton)BuyButton).Disabled = true;
					if(iPhoneSettings.internetReachability == iPhoneNetworkReachability.NotReachable)
						((BuyAvatarButton)BuyButton).BuyError = "Please connect to the internet to buy this item.";
					else if(!SolnoLioInApp.Instance.CanMakePayments())
						((BuyAvatarButton)BuyButton).BuyError = "Sorry, you're not allowed to make payments.";
					else
						((BuyAvatarButton)BuyButton).BuyError = "Unknown error.";	
				}
			}
		}
		else if(Play != null) {
			// No purchase needed: Buy stops taking input and its Disabled flag is cleared. Play is
			// usable unless the selection is 'None'.
			Play.Text = "Play";
			BuyButton.CheckEvents = false;
			((BuyAvatarButton)BuyButton).Disabled = false;
			if(CurrentSelection == "None") {
				Play.Text = "Play";
				Play.renderer.material = DisabledTextMaterial;
				PlayButton.CheckEvents = false;
			}else {
				Play.Text = "Play";
				Play.renderer.material = enabledTextMaterial;
				PlayButton.CheckEvents = true;
			}
		}
		else {
			// Without a Play text object, only the Play button's input is switched on.
			PlayButton.CheckEvents = true;
		}
	}
	
	/// <summary>
	/// Maps an avatar id to its store product id and stores it in ProductId. Returns true only when
	/// that id is non-empty and the store reports it purchased. Ids without a product, for example
	/// 'Fred' or 'None', leave ProductId empty and return false.
	/// </summary>
	private bool CheckBuy(string currentSelection) {
		switch(currentSelection) {
			case "Gadafi":
				ProductId = "com.telvenia.fallingfred.mgandalfi";
				break;
			case "Osama":
				ProductId = "com.telvenia.fallingfred.ogama";
				break;
			case "LadyGaga":
				ProductId = "com.telvenia.fallingfred.emotikadiva";
				break;
			case "LadyGaga_Android":
				ProductId = "com.telvenia.fallingfred.blondielala";
				break;
			case "Metal":
				ProductId = "com.telvenia.fallingfred.outrageousb";
				break;
			case "Justin":
				ProductId = "com.telvenia.fallingfred.martincastor";
				break;
			default:
				ProductId = string.Empty;
				break;
		}
		
		if(ProductId != string.Empty && SolnoLioInApp.Instance.IsInAppPurchased(ProductId)) {
			return true;
		}
		else {
			return false;
		}
	}
}
