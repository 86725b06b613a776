/*
 * Fills the end-of-run newspaper page from the last run's results. Start pops the avatar, level
 * and three counts from SceneParamsManager, or keeps sample values when none are queued. It then
 * derives liters and dollars, picks a random headline set for the avatar, and writes the figures
 * into either a templated article or per-avatar stat fields. On the first physics step it starts
 * the game-over music and shows the Fred-style or Dummy-style layout to match the avatar.
 */
using System;
using UnityEngine;

public class NewspaperManager : MonoBehaviour {

	public GUI3DText Title;
	public GUI3DText SubTitle;
	public GUI3DText PicComment;
	public GUI3DText MainContent;
	public GUI3DText TotalMeters;
	public GUI3DObject Picture;
	
	/// <summary>
	/// Each avatar's three arrays share one random index taken from its Titles length, so the
	/// Subtitles and PicComments arrays must be at least that long.
	/// </summary>
	public string[] Titles;
	public string[] Subtitles;
	public string[] PicComments;
	
	public string[] DummyTitles;
	public string[] DummySubtitles;
	public string[] DummyPicComments;
	
	public string[] GadafiTitles;
	public string[] GadafiSubtitles;
	public string[] GadafiPicComments;
	
	public string[] OsamaTitles;
	public string[] OsamaSubtitles;
	public string[] OsamaPicComments;
	
	public string[] LadyGagaTitles;
	public string[] LadyGagaSubtitles;
	public string[] LadyGagaPicComments;
	
	public string[] LadyGagaAndrTitles;
	public string[] LadyGagaAndrSubtitles;
	public string[] LadyGagaAndrPicComments;
	
	public string[] MetalTitles;
	public string[] MetalSubtitles;
	public string[] MetalPicComments;
	
	public string[] JustinTitles;
	public string[] JustinSubtitles;
	public string[] JustinPicComments;
	
	public string[] ZombieFredTitles;
	public string[] ZombieFredSubtitles;
	public string[] ZombieFredPicComments;
	
	/// <summary>
	/// These content strings are templates whose [meters], [fractures], [amputations], [liters] and
	/// [dollars] markers are replaced in Start; TotalMetersTxt uses only [meters].
	/// </summary>
	public string Content;
	public string DummyContent;
	public string GadafiContent;
	public string OsamaContent;
	public string LadyGagaContent;
	public string LadyGagaAndrContent;
	public string MetalContent;
	public string JustinContent;
	public string ZombieFredContent;
	public string TotalMetersTxt;
	
	/// <summary>
	/// Defaults to Easy; PlayAgainButton and ViewReplayButton read it and CurrentAvatar to start
	/// the next scene with the same level and avatar.
	/// </summary>
	public string LastLevel;
	
	public string CurrentAvatar;
	
	public GUI3DObject[] FredKorContent;
	public GUI3DText[] FredKorText;
	
	public GUI3DObject[] DummyKorContent;
	public GUI3DText[] DummyKorText;
	
	public GUI3DText FredMeters;
	public GUI3DText FredFractures;
	public GUI3DText FredAmputations;
	public GUI3DText FredLiters;
	public GUI3DText FredDollars;
	
	public GUI3DText DummyMeters;
	public GUI3DText DummyFractures;
	public GUI3DText DummyAmputations;
	public GUI3DText DummyLiters;
	public GUI3DText DummyDollars;
	
	private SceneParamsManager paramMgr;
	
	private bool firstUpdate = true;
	
	void Start() {
		paramMgr = FindObjectOfType(typeof(SceneParamsManager)) as SceneParamsManager;
		// Sample values used when no parameters are queued, so the page still fills in when this
		// scene is loaded on its own.
		int amputations = 10;
		int fractures = 10;
		int meters = 4321;
		LastLevel = "Easy";
		if (paramMgr != null && !paramMgr.IsEmpty) {
			// The queue must return the avatar, level, amputations, fractures and meters in this
			// order, with types matching the casts.
			CurrentAvatar = (string) paramMgr.Pop();
			LastLevel = (string) paramMgr.Pop();
			amputations = (int) paramMgr.Pop();
			fractures = (int) paramMgr.Pop();
			meters = (int) paramMgr.Pop();
		}
		// With the sample values, 10 fractures and 10 amputations give floor(15 + 20) = 35 liters
		// and (5250 + 22500) * 10 = 277500 dollars.
		int liters = Mathf.FloorToInt((fractures * 1.5f) + (amputations * 2f));
		int dollars = ((fractures * 525 + amputations * 2250) * 10);
		string newsText = string.Empty;
		
		// When CurrentAvatar matches no case, newsText stays empty and the title fields keep the
		// text already in the scene.
		if (Title != null && SubTitle != null && PicComment != null) {
			int number;
			switch (CurrentAvatar) {
			case "Fred" :
				number = UnityEngine.Random.Range(0, Titles.Length);
				Title.Text = Titles[number];
				SubTitle.Text = Subtitles[number];
				PicComment.Text = PicComments[number];
				newsText = Content;
				break;
			case "Dummy" :
				number = UnityEngine.Random.Range(0, DummyTitles.Length);
				Title.Text = DummyTitles[number];
				SubTitle.Text = DummySubtitles[number];
				PicComment.Text = DummyPicComments[number];
				newsText = DummyContent;
				break;
			case "Gadafi" :
				number = UnityEngine.Random.Range(0, GadafiTitles.Length);
				Title.Text = GadafiTitles[number];
				SubTitle.Text = GadafiSubtitles[number];
				PicComment.Text = GadafiPicComments[number];
				newsText = GadafiContent;
				break;
			case "Osama" :
				number = UnityEngine.Random.Range(0, OsamaTitles.Length);
				Title.Text = OsamaTitles[number];
				SubTitle.Text = OsamaSubtitles[number];
				PicComment.Text = OsamaPicComments[number];
				newsText = OsamaContent;
				break;
			case "LadyGaga" :
				number = UnityEngine.Random.Range(0, LadyGagaTitles.Length);
				Title.Text = LadyGagaTitles[number];
				SubTitle.Text = LadyGagaSubtitles[number];
				PicComment.Text = LadyGagaPicComments[number];
				newsText = LadyGagaContent;
				break;
			case "LadyGaga_Android" :
				number = UnityEngine.Random.Range(0, LadyGagaAndrTitles.Length);
				Title.Text = LadyGagaAndrTitles[number];
				SubTitle.Text = LadyGagaAndrSubtitles[number];
				PicComment.Text = LadyGagaAndrPicComments[number];
				newsText = LadyGagaAndrContent;
				break;
			case "Metal" :
				number = UnityEngine.Random.Range(0, MetalTitles.Length);
				Title.Text = MetalTitles[number];
				SubTitle.Text = MetalSubtitles[number];
				PicComment.Text = MetalPicComments[number];
				newsText = MetalContent;
				break;
			case "Justin" :
				number = UnityEngine.Random.Range(0, JustinTitles.Length);
				Title.Text = JustinTitles[number];
				SubTitle.Text = JustinSubtitles[number];
				PicComment.Text = JustinPicComments[number];
				newsText = JustinContent;
				break;
			case "ZombieFred" :
				number = UnityEngine.Random.Range(0, ZombieFredTitles.Length);
				Title.Text = ZombieFredTitles[number];
				SubTitle.Text = ZombieFredSubtitles[number];
				PicComment.Text = ZombieFredPicComments[number];
				newsText = ZombieFredContent;
				break;
			}
		}
		
		// A templated MainContent article takes precedence; without it, the figures go into the
		// Fred or Dummy stat fields, and other avatars get none.
		if (MainContent != null) {
			newsText = newsText.Replace("[meters]", meters.ToString());
			newsText = newsText.Replace("[fractures]", fractures.ToString());
			newsText = newsText.Replace("[amputations]", amputations.ToString());
			newsText = newsText.Replace("[liters]", liters.ToString());
			newsText = newsText.Replace("[dollars]", "$" + dollars);
			MainContent.Text = newsText;
		} else {
			switch(CurrentAvatar) {
			case "Fred" :
			case "ZombieFred" :
				if (FredMeters != null &&  FredAmputations != null &&  FredFractures != null &&  FredLiters != null &&  FredDollars != null) {
					FredMeters.Text = meters.ToString();
					FredAmputations.Text = amputations.ToString();
					FredFractures.Text = fractures.ToString();
					FredLiters.Text = liters.ToString();
					FredDollars.Text = dollars.ToString();
				}
				break;
			case "Dummy" :
				if (DummyMeters != null &&  DummyAmputations != null &&  DummyFractures != null &&  DummyLiters != null &&  DummyDollars != null) {
					DummyMeters.Text = meters.ToString();
					DummyAmputations.Text = amputations.ToString();
					DummyFractures.Text = fractures.ToString();
					DummyLiters.Text = liters.ToString();
					DummyDollars.Text = dollars.ToString();
				}
				break;
			}
		}
		
		// newsText is reused for the total-meters line; TotalMeters has no null check, so it must
		// be assigned.
		newsText = TotalMetersTxt;
		newsText = newsText.Replace("[meters]", meters.ToString());
		TotalMeters.Text = newsText;
		
		LoadPicture();
	}
	
	private void LoadPicture() {
		// Fred keeps the picture already in the scene; any other avatar loads
		// Textures/Newspaper/News_ plus its name from Resources into both the stored image
		// material and the renderer's material, then refreshes the UV mapping.
		if (CurrentAvatar != "Fred") {
			Texture2D pictureTexture = Resources.Load("Textures/Newspaper/News_" + CurrentAvatar, typeof(Texture2D)) as Texture2D;
			Picture.ImageMaterial.mainTexture = pictureTexture;
			Picture.renderer.material.mainTexture = pictureTexture;
			Picture.UpdateUV();
		}
	}
	
	/// <summary>
	/// Layout visibility is set on the first physics step, after Start has read CurrentAvatar.
	/// </summary>
	void FixedUpdate () {
		if(firstUpdate) {
			SoundManager.PlayMusic((int)SndIdGameOver.MUS_GAMEOVER);
			firstUpdate = false;
			// ZombieFred shares Fred's layout, but its picture is left as it is unless all five
			// Fred stat fields are assigned, in which case it is hidden just as for Fred.
			switch (CurrentAvatar) {
			case "Fred" :
			case "ZombieFred" :
				foreach (GUI3DObject content in FredKorContent) {
					content.renderer.enabled = true;
				}
				foreach (GUI3DText content in FredKorText) {
					content.renderer.enabled = true;
				}
				foreach (GUI3DObject content in DummyKorContent) {
					content.renderer.enabled = false;
				}
				foreach (GUI3DText content in DummyKorText) {
					content.renderer.enabled = false;
				}
				if(CurrentAvatar == "Fred") {
					Picture.renderer.enabled = false;
				}
				if (FredMeters != null &&  FredAmputations != null &&  FredFractures != null &&  FredLiters != null &&  FredDollars != null) {
					Picture.renderer.enabled = false;
					FredMeters.renderer.enabled = true;
					FredAmputations.renderer.enabled = true;
					FredFractures.renderer.enabled = true;
					FredLiters.renderer.enabled = true;
					FredDollars.renderer.enabled = true;
				}
				if (DummyMeters != null &&  DummyAmputations != null &&  DummyFractures != null &&  DummyLiters != null &&  DummyDollars != null) {
					DummyMeters.renderer.enabled = false;
					DummyAmputations.renderer.enabled = false;
					DummyFractures.renderer.enabled = false;
					DummyLiters.renderer.enabled = false;
					DummyDollars.renderer.enabled = false;
				}
				break;
			case "Dummy" :
				foreach (GUI3DObject content in FredKorContent) {
					content.renderer.enabled = false;
				}
				foreach (GUI3DText content in FredKorText) {
					content.renderer.enabled = false;
				}
				foreach (GUI3DObject content in DummyKorContent) {
					content.renderer.enabled = true;
				}
				foreach (GUI3DText content in DummyKorText) {
					content.renderer.enabled = true;
				}
				Picture.renderer.enabled = true;
				if (FredMeters != null &&  FredAmputations != null &&  FredFractures != null &&  FredLiters != null &&  FredDollars != null) {
					FredMeters.renderer.enabled = false;
					FredAmputations.renderer.enabled = false;
					FredFractures.renderer.enabled = false;
					FredLiters.renderer.enabled = false;
					FredDollars.renderer.enabled = false;
				}
				if (DummyMeters != null &&  DummyAmputations != null &&  DummyFractures != null &&  DummyLiters != null &&  DummyDollars != null) {
					DummyMeters.renderer.enabled = true;
					DummyAmputations.renderer.enabled = true;
					DummyFractures.renderer.enabled = true;
					DummyLiters.renderer.enabled = true;
					DummyDollars.renderer.enabled = true;
				}
				break;
			// Any other avatar only turns the picture on; the Fred and Dummy element groups stay
			// as the scene set them.
			default :
				Picture.renderer.enabled = true;
				break;
			}
		}
	}
	
}
