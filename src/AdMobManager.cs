/*
 * Wraps one AdMob banner and one interstitial behind a lazily created singleton. InitBannerWithID
 * must run before the other banner calls. It creates the view, starts loading and leaves the
 * banner hidden. setBannerWithGravity later rebuilds the view at a new position and keeps the
 * visibility recorded in myIsShowBanner. The interstitial is loaded by InitInterstitialWithID,
 * shown by ShowInterstitial only once loaded, and released by HideInterstitial.
 */
using System;
using UnityEngine;
using GoogleMobileAds;
using GoogleMobileAds.Api;

public class AdMobManager
{
	/// <summary>
	/// Private, so instances come only from Instance. The one request built here is reused by
	/// InitBannerWithID and InitInterstitialWithID.
	/// </summary>
	private AdMobManager ()
	{
		myAdRequest = new AdRequest.Builder ().Build ();
	}
	
	private string myAdMobID = string.Empty;
	private bool myInitFlag = false;
	private AdRequest myAdRequest;
	private BannerView myAdMobView;
	private AdPosition myCurrentGravity;
	/// <summary>
	/// Mirrors the last ShowBanner or HideBanner call, so a rebuilt banner can restore the same
	/// visibility.
	/// </summary>
	public bool myIsShowBanner = false;
	
	private InterstitialAd myAdInterstitial;
	private string myAdMobIntID = string.Empty;
	
	// -------------
	// Instance implementation
	private static AdMobManager _instance = null;
	
	/// <summary>
	/// Created on first access and reused afterwards. There is no locking, so access is expected
	/// from one thread.
	/// </summary>
	public static AdMobManager Instance {
		get {
			if (_instance == null) {
				_instance = new AdMobManager ();
			}
			
			if (_instance == null) {
				Debug.Log ("Error to create AdMobManager.");
			}
			
			return _instance;
		}
	}
	
	// -------------
	// Banner implementation
	public void InitBannerWithID (string id, AdPosition pos)
	{
		if (id.Length == 0) {
			Debug.Log ("Init Error! NO AdMobID!!");
			return;
		}
		
		myAdMobID = id;

		myCurrentGravity = pos;
		myAdMobView = new BannerView (myAdMobID, AdSize.SmartBanner, pos);

		// Register for ad events.
		myAdMobView.AdClosed += HandleAdClosed;
		myAdMobView.AdClosing += HandleAdClosing;
		myAdMobView.AdLoaded += HandleAdLoaded;
		myAdMobView.AdFailedToLoad += HandleAdFailedToLoad;
		myAdMobView.AdOpened += HandleAdOpened;
		myAdMobView.AdLeftApplication += HandleAdLeftApplication;

		// request a generic ad for the banner.
		myAdMobView.LoadAd (myAdRequest);

		myInitFlag = true;
		Debug.Log ("AdMobManager Inited!!");

		// Loading has begun, but the banner stays hidden until ShowBanner is called.
		myAdMobView.Hide ();

		myIsShowBanner = false;
	}
	
	public void setBannerWithGravity (AdPosition pos)
	{
		if (!myInitFlag) {
			return;
		}
		
		// A repeated position causes no rebuild, which keeps the current view and its loaded ad.
		if (pos == myCurrentGravity) {
			return;
		}

		if (myAdMobID.Length == 0) {
			Debug.Log ("SET Gravity Error!!! NO AdMobID!!");
			return;
		}
		
		myCurrentGravity = pos;
		// The old native view is destroyed before it is replaced, and the same handlers are
		// attached to the new one. The new view uses AdSize.Banner and a fresh request.
		myAdMobView.Destroy ();
		myAdMobView = new BannerView (myAdMobID, AdSize.Banner, pos);

		// Register for ad events.
		myAdMobView.AdClosed += HandleAdClosed;
		myAdMobView.AdClosing += HandleAdClosing;
		myAdMobView.AdLoaded += HandleAdLoaded;
		myAdMobView.AdFailedToLoad += HandleAdFailedToLoad;
		myAdMobView.AdOpened += HandleAdOpened;
		myAdMobView.AdLeftApplication += HandleAdLeftApplication;
		
		// request a generic ad for the banner.
		myAdMobView.LoadAd (new AdRequest.Builder ().Build ());
		
		// Reapplies the visibility the caller last asked for to the new view.
		if (myIsShowBanner) {
			ShowBanner ();
		} else {
			HideBanner ();
		}
	}
	
	/// <summary>
	/// Needs the view from InitBannerWithID; myAdMobView is null before that.
	/// </summary>
	public void ShowBanner ()
	{
		myAdMobView.Show ();
		myIsShowBanner = true;
	}
	
	public void HideBanner ()
	{
		myAdMobView.Hide ();
		myIsShowBanner = false;
	}

	private void HandleAdLeftApplication (object sender, EventArgs e)
	{
	}


	private void HandleAdOpened (object sender, EventArgs e)
	{
	}

	private void HandleAdFailedToLoad (object sender, AdFailedToLoadEventArgs e)
	{
	}

	private void HandleAdLoaded (object sender, EventArgs e)
	{
	}

	private void HandleAdClosing (object sender, EventArgs e)
	{
	}

	private void HandleAdClosed (object sender, EventArgs e)
	{
	}
	
	public void InitInterstitialWithID (string id)
	{
		myAdMobIntID = id;

		// Releases any earlier interstitial, so re-initialising with a new ID leaves only one
		// alive.
		if (myAdInterstitial != null) {
			myAdInterstitial.Destroy ();
		}
		myAdInterstitial = new InterstitialAd(myAdMobIntID);
		myAdInterstitial.AdLoaded += HandleInterstitialLoaded;
		myAdInterstitial.AdFailedToLoad += HandleInterstitialFailedToLoad;
		myAdInterstitial.AdOpened += HandleInterstitialOpened;
		myAdInterstitial.AdClosing += HandleInterstitialClosing;
		myAdInterstitial.AdClosed += HandleInterstitialClosed;
		myAdInterstitial.AdLeftApplication += HandleInterstitialLeftApplication;

		myAdInterstitial.LoadAd (myAdRequest);
	}
	
	public void ShowInterstitial ()
	{
		if (myAdInterstitial == null) {
			return;
		}
		
		if (myAdMobIntID.Length == 0) {
			return;
		}
		
		// Nothing is queued when the ad is not loaded; the caller has to try again later.
		if (myAdInterstitial.IsLoaded()) 
		{
			myAdInterstitial.Show();
		} 
		else 
		{
			Debug.Log ("Interstitial is not ready yet.");
		}
	}
	
	public void HideInterstitial ()
	{
		if (myAdInterstitial == null) {
			return;
		}

		// After this, ShowInterstitial returns at once until InitInterstitialWithID builds a new
		// interstitial.
		myAdInterstitial.Destroy();
		myAdInterstitial = null;
	}
	
	/*** for Interstitial ***/

	public void HandleInterstitialLoaded (object sender, EventArgs args)
	{
		Debug.Log ("HandleInterstitialLoaded event received.");
	}
	
	public void HandleInterstitialFailedToLoad (object sender, AdFailedToLoadEventArgs args)
	{
		Debug.Log ("HandleInterstitialFailedToLoad event received with message: " + args.Message);
	}
	
	public void HandleInterstitialOpened (object sender, EventArgs args)
	{
		Debug.Log ("HandleInterstitialOpened event received");
	}
	
	void HandleInterstitialClosing (object sender, EventArgs args)
	{
		Debug.Log ("HandleInterstitialClosing event received");
	}
	
	public void HandleInterstitialClosed (object sender, EventArgs args)
	{
		Debug.Log ("HandleInterstitialClosed event received");
	}
	
	public void HandleInterstitialLeftApplication (object sender, EventArgs args)
	{
		Debug.Log ("HandleInterstitialLeftApplication event received");
	}
}
