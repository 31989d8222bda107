/*
 * Provides one persistent ad controller, loaded from a prefab, that forwards banner and
 * interstitial calls to several ad SDKs and draws its own house, icon and dialog ads with Unity's
 * immediate-mode GUI. The caller drives timing by calling Process each tick, which decides when a
 * house ad is due, when icons appear and when a dialog is flagged. OnGUI then draws whichever
 * kinds were enabled through SetShowHouseAds, SetShowIconAds and SetShowDialogAds. The last-shown
 * times survive restarts as tick strings in PlayerPrefs, and downloaded images are cached as PNG
 * files under persistentDataPath/ads.
 */
using System.IO;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AdsManager : MonoBehaviour
{
	// ------------------------------------
	// Static Util 
	private static AdsManager _instance = null;
	
	/// <summary>
	/// Length of the icon image and link arrays, so every index passed to SetIconImage or
	/// SetIconUrl must be below 10.
	/// </summary>
	public static int MAXLINKS = 10;
	
	// ------------------------------------
	// Ads Type
	private static int TYPE_APPBANK = 0;
	/// <summary>
	/// Indices into allAdsFreqArray and allAdsboolArray, both sized by TYPE_COUNT and zeroed in
	/// Awake.
	/// </summary>
	private static int TYPE_NEND = 1;
	private static int TYPE_IMOBILE = 2;
	private static int TYPE_ADMOB = 3;
	private static int TYPE_ADWHIRL = 4;
	private static int TYPE_WINGIT = 5;
	private static int TYPE_AMOAD = 6;
	private static int TYPE_ADMEDIATION = 7;
	private static int TYPE_SMARTMAD = 8;
	private static int TYPE_COUNT = 9;
	private static int[] allAdsFreqArray = new int [TYPE_COUNT];
	private static bool[] allAdsboolArray = new bool [TYPE_COUNT];
	
	// ------------------------------------
	// All Ads Control
	private bool myHideAllAds = false;

	// ------------------------------------
	// House Ads Control
	private Texture imgBG = null;
	private bool myAdLoaded = false;
	private bool myIsEnableHouse = false;
	private Texture2D myHouseImage = null;
	private string myHouseLink = null;
	/// <summary>
	/// Minutes that must pass between two house ads.
	/// </summary>
	private int myHouseFreq = 120;
	private bool myShowHouseAds = false;
	private bool myHouseAdsLoaded = false;
	/// <summary>
	/// Set to 1 when an icon ad is tapped and counted down by ProcessHouseAds. While it is nonzero,
	/// taps on icons are ignored and IsShowingHouseAds reports true.
	/// </summary>
	private int myAdsDelay = 0;
	public GUIStyle btnHouseAdsClose;
	private DateTime myLastShowHouseAdsTime;
	public Texture2D myTex_houseClose;
	/// <summary>
	/// Gate set by NeedShowHouseAds; while false, ProcessHouseAds never starts a house ad.
	/// </summary>
	private bool myNeedShowHouseAds = true;

	// ------------------------------------
	// Icon Ads Control
	private bool myIsEnableIcon = false;
	private Texture2D[] myIconImage = null;
	private string[] myIconLink = null;
	private Texture2D myIconAd = null;
	/// <summary>
	/// Number of icon slots in use. ShowIconAds picks among indices 0 to myTotalIcon - 1, and
	/// SetIconImage marks icons loaded when that last index arrives.
	/// </summary>
	private int myTotalIcon = 0;
	/// <summary>
	/// Defaults are 10,10 in the 320x480 reference space used by SetIconAdsPosition: 10/320 =
	/// 0.03125 and 10/480 = 0.0208333. They are read from Screen in Awake.
	/// </summary>
	private static int myIconPosX;
	private static int myIconPosY;
	private int myIconAdNo = 0;
	private bool myChangeIconAd = false;
	private bool myShowIconAds = false;
	private bool myIconAdsLoaded = false;
	
	// ------------------------------------
	// Dialog Ads Control
	private bool _hasDialogAds = false;
	/// <summary>
	/// IsDialogOK returns true once myDialogCount reaches 7, and resets the count to 0 at that
	/// point.
	/// </summary>
	private static int DIALOG_COUNT = 7;
	private int myDialogCount = 0;
	private string myDialogText = null;
	private string myDialogLink = null;
	/// <summary>
	/// Minutes that must pass between two dialog ads.
	/// </summary>
	private int myDialogFreq;
	private bool myShowDialogAds = false;
	private bool myDialogAdsLoaded = false;
	private string[] myDialogButton = null;
	private DateTime myLastShowDialogAdsTime;
	private bool myIsEnableDialog = false;

	// -------------
	// Instance implementation
	public static AdsManager Instance {
		// On first access, instantiates Resources/Prefabs/AdsManager and marks it
		// DontDestroyOnLoad, so the manager survives scene changes. If the prefab has no
		// AdsManager component, the error is logged and null is returned.
		get {
			if (_instance == null) {
				GameObject lPrefab = (GameObject)Resources.Load ("Prefabs/AdsManager");
				GameObject lObj = (GameObject)Instantiate (lPrefab);
				DontDestroyOnLoad (lObj);
				
				if (lObj.GetComponent<AdsManager> () != null) {
					_instance = lObj.GetComponent<AdsManager> ();
				} else {
					Debug.Log ("Error to get AdsManager component.");
				}
			}
			
			if (_instance == null) {
				Debug.Log ("Error to create AdsManager.");
			}
		
			return _instance;
		}
	}

	// -------------
	// All Ads Control
	private void Awake ()
	{
		// Check Flags
		myHideAllAds = false;
		myAdLoaded = false;
		myIsEnableHouse = false;
		myHouseImage = new Texture2D (0, 0);
		myHouseLink = string.Empty;
		myShowHouseAds = false;
		myHouseAdsLoaded = false;
		myHouseFreq = 120;
		myAdsDelay = 0;

		// Restore last shown time
		string lHouseTime = PlayerPrefs.GetString ("KEY_LAST_HOUSE_ADS_TIME", "0");
		// The stored value is a tick count. The default "0" gives DateTime.MinValue, so with the
		// 120-minute default the first house ad is due as soon as ProcessHouseAds checks.
		long lTicks = long.Parse (lHouseTime);
		myLastShowHouseAdsTime = new DateTime (lTicks);
		
		// Load House Ads Image
		imgBG = Resources.Load<Texture> ("Ads/house_ads_bg");
		
		myIsEnableIcon = false;
		myIconPosX = (int)(Screen.width * 0.03125f);
		myIconPosY = (int)(Screen.height * 0.020833334f);
		
		// Init Icon Ads
		myIconImage = new Texture2D [MAXLINKS];
		myIconLink = new string [MAXLINKS];
		myChangeIconAd = false;
		myShowIconAds = false;
		myIconAdsLoaded = false;
		
		_hasDialogAds = false;
		myIsEnableDialog = false;
		
		myShowDialogAds = false;
		myDialogAdsLoaded = false;
		myDialogButton = new string [2];
		myDialogButton [0] = "Cancel";
		myDialogButton [1] = "Install";

		// Restore last shown time
		string lDialogTime = PlayerPrefs.GetString ("KEY_LAST_DIALOG_ADS_TIME", "0");
		lTicks = long.Parse (lDialogTime);
		myLastShowDialogAdsTime = new DateTime (lTicks);

		for (int i = 0; i < TYPE_COUNT; i++) {
			allAdsFreqArray [i] = 0;
			allAdsboolArray [i] = false;
		}

		// All three self-drawn ad kinds start disabled; the caller must enable them explicitly.
		SetShowDialogAds (false);
		SetShowIconAds (false);
		SetShowHouseAds (false);
	}
	
	private void OnGUI ()
	{
		// OnGUI can run several times a frame, and IsDialogOK resets its counter when it passes,
		// so a dialog passes this check only once per filled count.
		if (myIsEnableDialog && IsDialogOK ()) {
			ShowDialogAds ();
		}

		if (myIsEnableIcon) {
			ShowIconAds ();
		}

		if (myIsEnableHouse) {
			ShowHouseAds ();
		}
	}

	// -------------
	// Webview Icon
	public void InitWebViewIcon ()
	{
		CommonFunction.InitWebViewIcon ();
	}

	public void SetWebViewIconPosition (AdsPosition pPos)
	{
		// BOTTOM maps to gravity 0, and every other position maps to 1.
		if (pPos == AdsPosition.BOTTOM) {
			CommonFunction.SetWebViewIconGravity (0);
		} else {
			CommonFunction.SetWebViewIconGravity (1);
		}
	}

	public void ShowWebViewIcon ()
	{
		CommonFunction.ShowWebViewIcon ();
	}

	public void HideWebViewIcon ()
	{
		CommonFunction.HideWebViewIcon ();
	}

	// -------------
	// Webview Ads
	public void InitWebViewAds (string pUrl, float pWidth, float pHeight)
	{
		// Passes the requested ad size together with the BaseUIFactory reference size.
		CommonFunction.InitWebViewAds (pUrl, pWidth, pHeight, BaseUIFactory.WIDTH, BaseUIFactory.HEIGHT);
	}

	public void SetWebViewAdsPosition (float pX, float pY)
	{
		CommonFunction.SetWebViewAdsPosition (pX, pY);
	}

	public void ShowWebViewAds ()
	{
		CommonFunction.ShowWebViewAds ();
	}

	public void HideWebViewAds ()
	{
		CommonFunction.HideWebViewAds ();
	}

	// -------------
	// Nend Interstitial

	public void InitNendInterstitial (string pKey, string pId)
	{
		CommonFunction.InitNendInterstitial (pKey, pId);
	}

	public void ShowNendInterstitial ()
	{
		CommonFunction.ShowNendInterstitial ();
	}

	// -------------
	// AdLantis Interstitial

	public void InitAdLantisInterstitial (string pKey)
	{
		AdLantisManager.Instance.CreateInterstitial (pKey);
	}

	public void ShowAdLantisInterstitial ()
	{
		AdLantisManager.Instance.ShowInterstitial ();
	}

	// -------------
	// Adfurikun Interstitial

	public void InitAdfurikunInterstitial (string pId)
	{
		CommonFunction.InitAdfurikunInterstitial (pId);
	}

	public void ShowAdfurikunInterstitial ()
	{
		CommonFunction.ShowAdfurikunInterstitial ();
	}

	// -------------
	// PLAYHAVEN Interstitial

	public void InitPlayhaven (string pToken, string pSecret)
	{
		Playhaven.init (pToken, pSecret, null);
		// Sends an app-open request right after init; ResumePlayhaven repeats that request on its
		// own.
		ResumePlayhaven ();
	}
	
	public void ResumePlayhaven ()
	{
		Playhaven.requestAppOpen ();
	}

	public void ShowPlayhavenInterstitial (string pPlacement)
	{
		// The persisted counter lets only every third call request content. From a stored 0, the
		// calls save 1, then 2, and the third call resets it to 0 and sends the request.
		int lCount = DataManager.Load ("KEY_ADS_INTERSTITIAL", 0) + 1;
		if (lCount < 3) {
			DataManager.Save ("KEY_ADS_INTERSTITIAL", lCount);
		} else {
			DataManager.Save ("KEY_ADS_INTERSTITIAL", 0);
			Playhaven.sendContentRequest (pPlacement, true, true, null);
		}
	}

	// -------------
	// AdMob 
	public void InitAdmobBanner (string pKey, AdsPosition pPos)
	{
		// BOTTOM maps to AdMob Bottom, and any other position to Top.
		if (pPos == AdsPosition.BOTTOM) {
			AdMobManager.Instance.InitBannerWithID (pKey, GoogleMobileAds.Api.AdPosition.Bottom);
		} else {
			AdMobManager.Instance.InitBannerWithID (pKey, GoogleMobileAds.Api.AdPosition.Top);
		}
	}
	
	public void ShowAdmobBanner ()
	{
		AdMobManager.Instance.ShowBanner ();
	}
	
	public void HideAdmobBanner ()
	{
		AdMobManager.Instance.HideBanner ();
	}

	// -------------
	// ADSTIR 
	public void InitAdstirBanner ()
	{
		// No necessary to implement...
	}

	public void ShowAdstirBanner (string pKey, int pId, AdsPosition pPos)
	{
		// The Adstir plugin has to be a component of Camera.main; otherwise nothing is shown.
		AdstirPlugin lAdstir = Camera.main.GetComponent<AdstirPlugin> ();
		if (!lAdstir) {
			Debug.Log ("Error to load AdstirPlugin from Camera.main");
			return;
		}

		int lWidth = 320;
		int lHeight = 50;
		// A 320x50 banner. TOP and BOTTOM map to matching layouts, and every other position uses
		// RELATIVE.
		if (pPos == AdsPosition.TOP) {
			lAdstir.ShowAd (pKey, pId, lWidth, lHeight, AdstirPlugin.Layout.TOP);
		} else if (pPos == AdsPosition.BOTTOM) {
			lAdstir.ShowAd (pKey, pId, lWidth, lHeight, AdstirPlugin.Layout.BOTTOM);
		} else {
			lAdstir.ShowAd (pKey, pId, lWidth, lHeight, AdstirPlugin.Layout.RELATIVE);
		}
	}

	public void HideAdstirAds ()
	{
		Debug.Log ("Hidehidehide fuuuu");

		AdstirPlugin lAdstir = Camera.main.GetComponent<AdstirPlugin> ();
		if (!lAdstir) {
			Debug.Log ("Error to load AdstirPlugin from Camera.main");
			return;
		}
		
		lAdstir.HideAd ();
	}
	
	public void ShowAdstirIAB (string pKey, int pId, AdsPosition pPos)
	{
		AdstirPlugin lAdstir = Camera.main.GetComponent<AdstirPlugin> ();
		if (!lAdstir) {
			Debug.Log ("Error to load AdstirPlugin from Camera.main");
			return;
		}

		// Same as ShowAdstirBanner but with a 300x250 size.
		int lWidth = 300;
		int lHeight = 250;
		if (pPos == AdsPosition.TOP) {
			lAdstir.ShowAd (pKey, pId, lWidth, lHeight, AdstirPlugin.Layout.TOP);
		} else if (pPos == AdsPosition.BOTTOM) {
			lAdstir.ShowAd (pKey, pId, lWidth, lHeight, AdstirPlugin.Layout.BOTTOM);
		} else {
			lAdstir.ShowAd (pKey, pId, lWidth, lHeight, AdstirPlugin.Layout.RELATIVE);
		}
	}

	// -------------
	// Nend
	public void InitNendBanner ()
	{
		// The created banner object is parented under this manager, so it persists across scenes
		// with it.
		NendManager.Instance.CreateBanner ("NendBannerIPAD").transform.parent = transform;
	}

	public void ShowNendBanner ()
	{
		NendManager.Instance.ShowBanner ();
	}

	public void HideNendBanner ()
	{
		NendManager.Instance.HideBanner ();
	}

	// -------------
	// General Banner
	public void ShowBanner ()
	{
		// Japanese language selects the Adstir bottom banner; every other language uses AdMob.
		// HideBanner picks the same way.
		if (Core.Instance.GetLanguage () == ConstantRes.SYS_LANG_JAP) {
			ShowAdstirBanner (ConstantRes.ADS_ADSTIR_KEY, ConstantRes.ADS_ADSTIR_ID_BANNER, AdsPosition.BOTTOM);
		} else {
			ShowAdmobBanner ();
		}
	}
	
	public void HideBanner ()
	{
		if (Core.Instance.GetLanguage () == ConstantRes.SYS_LANG_JAP) {
			HideAdstirAds ();
		} else {
			HideAdmobBanner ();
		}
	}

	// -------------
	// House Ads Control...
	public void Process (float dt)
	{
		// While a house ad is on screen, nothing advances. This also pauses the myAdsDelay
		// countdown, which runs inside ProcessHouseAds.
		if (myShowHouseAds) {
			return;
		}

		ProcessHouseAds ();
		
		// Turning icons on also asks ShowIconAds to pick a new random icon.
		if (CanShowIconAds ()) {
			myShowIconAds = true;
			myChangeIconAd = true;
		}
		
		if (CanShowDialogAds ()) {
			myShowDialogAds = true;
		}
	}

	public IEnumerator SetHouseImage (string imageURL)
	{
		WWW image = new WWW ("http://" + imageURL);
		yield return image;
		for (;;) {
			if (image.isDone) {	
				myHouseImage = new Texture2D (image.texture.width, image.texture.height, TextureFormat.ATC_RGBA8, false);
				image.LoadImageIntoTexture (myHouseImage);
				myHouseImage = image.texture;
				SaveAdsImage ("houseAd.png", myHouseImage);
				
				if (!myHouseAdsLoaded) {
					myHouseAdsLoaded = true;
				}
				break;
			}
		}
	}

	public void SetHouseAdsUrl (string pUrl)
	{
		myHouseLink = pUrl;
		PlayerPrefs.SetString ("ADS_HOUSE_ADS_LINK", pUrl);
	}

	public void SetHouseAdsFreq (int pFreq)
	{
		myHouseFreq = pFreq;
	}

	public void ShowHouseAds ()
	{
		if (myHideAllAds) {
			return;
		}


		if (!myHouseAdsLoaded) {
			return;
		}
		
		if (myShowHouseAds) {
			// Scales against 80% of the screen height. For example, screen height 1000 and image
			// height 400 give 800/400 = 2, so the close button is 100x100. The button is centred
			// on the top-right corner of the image as drawn, fitted into 80% of the screen.
			float scale = ((Screen.height * 0.8f) / myHouseImage.height);
			float houseRatio = Mathf.Min ((Screen.width * 0.8f) / myHouseImage.width, scale);
		
			// The background covers the whole screen. The ad image is fitted with ScaleToFit into
			// a centred box that is 80% of each screen side.
			GUI.DrawTexture (new Rect (0, 0, Screen.width, Screen.height), imgBG);

			Rect tmpRect = new Rect (0, 0, 50 * scale, 50 * scale);
			tmpRect.x = (Screen.width + myHouseImage.width * houseRatio) / 2.0f - tmpRect.width / 2.0f;
			tmpRect.y = (Screen.height - myHouseImage.height * houseRatio) / 2.0f - tmpRect.height / 2.0f;

			GUI.DrawTexture (new Rect ((Screen.width - Screen.width * 0.8f) / 2.0f, (Screen.height - Screen.height * 0.8f) / 2.0f, Screen.width * 		0.8f, Screen.height * 0.8f), myHouseImage, ScaleMode.ScaleToFit);
			if (GUI.Button (tmpRect, string.Empty, btnHouseAdsClose)) {
				myShowHouseAds = false;
				myShowIconAds = true;
				// The new time is kept only in memory; PlayerPrefs holds the time written when the
				// ad appeared.
				myLastShowHouseAdsTime = DateTime.Now;
			}
		}
	}
	
	private bool DetectHouseAds ()
	{
		// While the house ad is shown, any left mouse press opens myHouseLink and returns to icon
		// ads.
		if (!myShowHouseAds) {
			return false;
		}
		
		if (Input.GetMouseButtonDown (0)) {
			Application.OpenURL ("http://" + myHouseLink);
			myShowHouseAds = false;
			myShowIconAds = true;
			return true;
		}
		
		return false;
	}

	public void NeedShowHouseAds (bool show)
	{
		myNeedShowHouseAds = show;
	}

	public bool IsShowingHouseAds ()
	{
		// Also true while myAdsDelay is nonzero, that is, until the Process tick that follows an
		// icon tap.
		if (myAdsDelay != 0) {
			return true;
		}
		return myShowHouseAds;
	}

	// -------------
	// Icon Ads Control...
	public IEnumerator SetIconImage (string imageURL, int index)
	{
		WWW image = new WWW ("http://" + imageURL);
		yield return image;
		for (;;) {
			if (image.isDone) {
				// Cached as iconAd<index>.png. The loaded flag depends only on the slot at
				// myTotalIcon - 1 finishing; with myTotalIcon 3, index 2 completing sets it.
				myIconImage [index] = new Texture2D (image.texture.width, image.texture.height, TextureFormat.ATC_RGBA8, false);
				image.LoadImageIntoTexture (myIconImage [index]);
				myIconImage [index] = image.texture;
				
				SaveAdsImage ("iconAd" + index + ".png", myIconImage [index]);
				
				if ((index + 1) == myTotalIcon) {
					myIconAdsLoaded = true;
				}
				break;
			}	
		}
	}

	public void SetIconUrl (string pUrl, int pIndex)
	{
		myIconLink [pIndex] = pUrl;
		PlayerPrefs.SetString ("ADS_ICON_ADS_LINK_" + pIndex, pUrl);
	}
	
	public void SetTotalIcon (int total)
	{
		myTotalIcon = total;
	}
	
	public void SetIconAdsPosition (float pX, float pY)
	{
		// Converts from a 320x480 reference layout to pixels; for example, pX 160 on a
		// 640-pixel-wide screen gives 320.
		myIconPosX = (int)(Screen.width * (pX / 320.0f));
		myIconPosY = (int)(Screen.height * (pY / 480.0f));
	}

	public void ShowIconAds ()
	{
		if (myHideAllAds) {
			return;
		}
		
		if (!myIconAdsLoaded) {
			return;
		}
		
		if (myShowIconAds) {
			if (myChangeIconAd && myTotalIcon > 0) {
				// The integer Range excludes its upper bound, so the pick is always a valid slot.
				// An empty slot keeps the previously shown icon.
				myIconAdNo = UnityEngine.Random.Range (0, myTotalIcon);
				
				if (myIconImage [myIconAdNo] != null) {
					myIconAd = myIconImage [myIconAdNo];
				}
				
				myChangeIconAd = false;
			}
			
			float iconRatio = (Screen.width / 1024.0f) * 0.7f;
			if (myIconAd != null) {
				// Screens at least 640 pixels wide draw icons at double size, and the hit test
				// uses the same enlarged rectangle.
				if (Screen.width >= 640) {
					GUI.DrawTexture (new Rect (myIconPosX, myIconPosY, myIconAd.width * 2, myIconAd.height * 2), myIconAd);
					
					if (Input.mousePosition.x >= myIconPosX) {
						if (Input.mousePosition.x <= myIconPosX + myIconAd.width * 2) {
							// Input.mousePosition counts y from the bottom while GUI counts from
							// the top, so the y value is flipped with Screen.height.
							if (Screen.height - Input.mousePosition.y >= myIconPosY) {
								if (Screen.height - Input.mousePosition.y <= myIconPosY + myIconAd.height * 2) {
									if (DetectIconAds ()) {
										myAdsDelay = 1;
									}
								}
							}
						}
					}
				} else {
					GUI.DrawTexture (new Rect (myIconPosX, myIconPosY, myIconAd.width, myIconAd.height), myIconAd);
					
					if (Input.mousePosition.x >= myIconPosX) {
						if (Input.mousePosition.x <= myIconPosX + myIconAd.width) {
							if (Screen.height - Input.mousePosition.y >= myIconPosY) {
								if (Screen.height - Input.mousePosition.y <= myIconPosY + myIconAd.height) {
									if (DetectIconAds ()) {
										myAdsDelay = 1;
									}
								}
							}
						}
					}
				}
			}
		}
	}
	
	private bool DetectIconAds ()
	{
		if (!myShowIconAds) {
			return false;
		}

		// OnGUI runs for several events a frame; the delay set by the first tap keeps to one link.
		if (Input.GetMouseButtonDown (0) && myAdsDelay == 0) {
			Application.OpenURL ("http://" + myIconLink [myIconAdNo]);
			return true;
		}

		return false;
	}

	bool CanShowIconAds ()
	{
		// Icons may appear only when they are loaded, not already shown, and no house ad is up.
		if (!myShowIconAds && myIconAdsLoaded && !myShowHouseAds) {
			return true;
		}

		return false;
	}

	// -------------
	// Dialog Ads Control...
	public void SetDialogAds (bool pDialog)
	{
		_hasDialogAds = pDialog;
	}

	public bool GetDialogAds ()
	{
		return _hasDialogAds;
	}

	public void SetDialogAdsText (string pText)
	{
		myDialogText = pText;
	}

	public void SetDialogAdsUrl (string pUrl)
	{
		myDialogLink = "http://" + pUrl;
	}
	
	public void SetDialogAdsFreq (int pFreq)
	{
		myDialogFreq = pFreq;
		// This is what marks the dialog ad ready. Text and link should be set before it, because
		// CanShowDialogAds checks only this flag.
		myDialogAdsLoaded = true;
	}
	
	public void ShowDialogAds ()
	{
		if (myHideAllAds) {
			return;
		}
		
		if (!myDialogAdsLoaded) {
			return;
		}
		
		if (myShowDialogAds) {
			string lTitle;
			string lShowBtn;
			string lHideBtn;
			if (Core.Instance.GetLanguage () == ConstantRes.SYS_LANG_JAP) {
				lTitle = "おしらせ";
				lShowBtn = "インストール";
				lHideBtn = "キャンセル";
			} else {
				lTitle = "Notice";
				lShowBtn = "Install";
				lHideBtn = "Cancel";
			}

			// Button labels follow the system language, and the flag is cleared, so each flag
			// produces one dialog.
			CommonFunction.ShowDialogAds (lTitle, myDialogText, lHideBtn, lShowBtn, myDialogLink);
			myShowDialogAds = false;
		}
	}
	
	public bool IsDialogOK ()
	{
		if (myDialogCount >= DIALOG_COUNT) {
			myDialogCount = 0;
			return true;
		}

		return false;
	}
	
	bool CanShowDialogAds ()
	{
		if (!myDialogAdsLoaded) {
			return false;
		}

		// make sure the frequency in minutes has passed since last shown
		DateTime lDelayDate = new DateTime (myLastShowDialogAdsTime.Ticks);
		lDelayDate = lDelayDate.AddMinutes (myDialogFreq);
		
		bool lOk = (DateTime.Now < lDelayDate) ? false : true;
		if (!lOk) {
			return false;
		}
		
		// set last shown time
		myLastShowDialogAdsTime = DateTime.Now;
		PlayerPrefs.SetString ("KEY_LAST_DIALOG_ADS_TIME", myLastShowDialogAdsTime.Ticks.ToString ());
		
		return true;
	}
	
	// -------------
	// Common ...

	private bool IsAdsImageExist (string name)
	{
		// Open the save directory...
		if (!Directory.Exists (Application.persistentDataPath + "/ads/")) {
			Directory.CreateDirectory (Application.persistentDataPath + "/ads/");
		}

		if (File.Exists (Application.persistentDataPath + "/ads/" + name)) {			
			// Saved file already exist...
			return true;
		}
		
		// No such file exist...
		return false;
	}
	
	private void SaveAdsImage (string name, Texture2D image)
	{
		// Encodes the texture as PNG and overwrites any earlier file with the same name.
		byte[] lData = image.EncodeToPNG ();

		// Open the save directory...
		if (!Directory.Exists (Application.persistentDataPath + "/ads/")) {
			Directory.CreateDirectory (Application.persistentDataPath + "/ads/");
		}
		File.WriteAllBytes (Application.persistentDataPath + "/ads/" + name, lData);
	}
	
	private Texture2D LoadAdsImage (string name)
	{
		// Open the save directory...
		if (!Directory.Exists (Application.persistentDataPath + "/ads/")) {
			Directory.CreateDirectory (Application.persistentDataPath + "/ads/");
		}

		// ReadAllBytes throws when the file is absent. LoadImage resizes the 0x0 texture to the
		// decoded image.
		byte[] lData = File.ReadAllBytes (Application.persistentDataPath + "/ads/" + name);
		Texture2D lTex = new Texture2D (0, 0);
		lTex.LoadImage (lData);

		return lTex;
	}

	// -------------
	// All Ads start here...

	public void HideAllAds(bool pHide)
	{
		// Suppresses only the house, icon and dialog ads drawn here; SDK banners and interstitials
		// are unaffected.
		myHideAllAds = pHide;
	}

	public void SetShowDialogAds (bool pEnable)
	{
		myIsEnableDialog = pEnable;
	}

	public void SetShowHouseAds (bool pEnable)
	{
		myIsEnableHouse = pEnable;
	}

	public void SetShowIconAds (bool pEnable)
	{
		myIsEnableIcon = pEnable;
	}

	private void ProcessHouseAds ()
	{
		// The delay counts down before any gate, so it still decreases when house ads are off or
		// not loaded.
		if (myAdsDelay > 0) {
			myAdsDelay--;
		}

		if (!myNeedShowHouseAds) {
			return;
		}
		if (!myHouseAdsLoaded) {
			return;
		}
		if (myShowHouseAds) {
			return;
		}

		// make sure the frequency in minutes has passed since last shown
		DateTime lDelayDate = new DateTime (myLastShowHouseAdsTime.Ticks);
		lDelayDate = lDelayDate.AddMinutes (myHouseFreq);
		
		bool lOk = (DateTime.Now < lDelayDate) ? false : true;
		if (!lOk) {
			return;
		}

		// A due house ad hides the SDK banner and the icons, and its start time is written to
		// PlayerPrefs so the 120-minute default wait survives restarts.
		myShowHouseAds = true;
		HideBanner ();
		myShowIconAds = false;
		
		// set last shown time
		myLastShowHouseAdsTime = DateTime.Now;
		PlayerPrefs.SetString ("KEY_LAST_HOUSE_ADS_TIME", myLastShowHouseAdsTime.Ticks.ToString ());

	}
}
