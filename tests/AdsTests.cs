using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Job 14: banners, interstitials, house, icon and dialog ads, web-view ads, hiding all ads.</summary>
public class AdsTests : EngineTest
{
	private static AdsManager Ads { get { return AdsManager.Instance; } }

	/// <summary>
	/// The image is a resource texture re-encoded as PNG, served as the ad and compared byte for
	/// byte with the file that gets saved.
	/// </summary>
	private static readonly byte[] Png = Resources.Load<Texture2D>("Ads/house_ads_bg").EncodeToPNG();

	private string Saved(string name) { return Path.Combine(DataPath, "ads", name); }

	/// <summary>
	/// Takes the last log line that contains part and trims the trailing whitespace, so EndsWith
	/// looks at a single call's line.
	/// </summary>
	private string Last(string part) { return Log.Split('\n').Last(l => l.Contains(part)).TrimEnd(); }

	/// <summary>
	/// Splitting gives one more piece than there are matches: "aXbX" split on "X" gives 3 pieces,
	/// so the count is 2.
	/// </summary>
	private static int Count(string text, string part) { return text.Split(part).Length - 1; }

	/// <summary>Runs the download of an ad image served on loopback until it is saved under persistentDataPath/ads/.</summary>
	private void Download(Func<string, System.Collections.IEnumerator> download, string saved)
	{
		// While the server lives, requests to img.example go to it; Until runs frames for at most
		// five seconds until the file is there.
		using (Loopback server = new Loopback("img.example"))
		{
			server.Answer = Png;
			Ads.StartCoroutine(download("img.example/ad.png"));
			Assert.True(Loopback.Until(() => File.Exists(Saved(saved))));
		}
	}

	[Fact]
	public void BannersGoToTheNetworkOfTheLanguageAndTheRectangleToAdstir()
	{
		Boot();
		Assert.EndsWith("(YOUR_ADMOB_BANNER_KEY, SmartBanner, Bottom).Show", Last("[AdMob] BannerView"));
		Ads.HideBanner();
		Assert.EndsWith("(YOUR_ADMOB_BANNER_KEY, SmartBanner, Bottom).Hide", Last("[AdMob] BannerView"));
		AdMobManager.Instance.InitBannerWithID("top", GoogleMobileAds.Api.AdPosition.Top);
		AdMobManager.Instance.setBannerWithGravity(GoogleMobileAds.Api.AdPosition.Bottom);
		Assert.Contains("BannerView(top, Banner, Bottom).Hide", Last("[AdMob] BannerView"));
		// Ends the first run so that the Boot below starts a fresh one under the new culture.
		EngineLoop.Quit();

		CultureInfo culture = CultureInfo.CurrentCulture;
		// Under Japanese the banners are expected from Adstir and none from AdMob; the culture is
		// restored in finally so that later tests are not affected.
		CultureInfo.CurrentCulture = new CultureInfo("ja-JP");
		try
		{
			// Only the log of the second run is checked, because the first run logged AdMob
			// banners.
			int start = Log.Length;
			Boot();
			Ads.HideBanner();
			// Opening Loading is what shows the 300x250 rectangle, logged as id 2.
			Open("Loading");
			string run = Log.Substring(start);
			Assert.Contains("[Adstir] ShowAd(YOUR_ADSTIR_MEDIA_KEY, 1, 320x50, BOTTOM)", run);
			Assert.Contains("[Adstir] HideAd(YOUR_ADSTIR_MEDIA_KEY, 1, 320x50, BOTTOM)", run);
			Assert.Contains("[Adstir] ShowAd(YOUR_ADSTIR_MEDIA_KEY, 2, 300x250, BOTTOM)", run);
			Assert.DoesNotContain("[AdMob]", run);
		}
		finally
		{
			CultureInfo.CurrentCulture = culture;
		}
	}

	[Fact]
	public void InterstitialsReachTheirNetworksAndAdMobsShowsOnlyWhenLoaded()
	{
		Boot();
		Ads.InitAdfurikunInterstitial("furi");
		Ads.ShowAdfurikunInterstitial();
		Assert.Contains("CallStatic(initAdfurikunInterstitial, furi)", Log);
		Assert.Contains("CallStatic(showAdfurikunInterstitial)", Log);

		Ads.InitAdLantisInterstitial("lantis");
		Ads.ShowAdLantisInterstitial();
		// The show logs the configured publisher id, not the "lantis" passed to Init.
		Assert.EndsWith("[AdLantis] Show(YOUR_ADLANTIS_PUBLISHER_ID)", Log.TrimEnd());

		AdMobManager.Instance.InitInterstitialWithID("inter");
		AdMobManager.Instance.ShowInterstitial();
		Assert.Contains("HandleInterstitialOpened event received", Log);
		// A shown interstitial is no longer loaded, so the second show only logs that it is not
		// ready.
		AdMobManager.Instance.ShowInterstitial();
		Assert.EndsWith("Interstitial is not ready yet.", Log.TrimEnd());
	}

	[Fact]
	public void HouseAdIsDownloadedSavedAndShownHidingTheBanner()
	{
		Boot();
		Download(Ads.SetHouseImage, "houseAd.png");
		Assert.Equal(Png, File.ReadAllBytes(Saved("houseAd.png")));
		Frames(0.1f);
		Assert.True(Ads.IsShowingHouseAds());
		Assert.EndsWith("Bottom).Hide", Last("[AdMob] BannerView"));
		// The time is saved as DateTime ticks, and it must fall within one minute (600,000,000
		// ticks) before now.
		long shown = long.Parse(PlayerPrefs.GetString("KEY_LAST_HOUSE_ADS_TIME"));
		Assert.InRange(DateTime.Now.Ticks - shown, 0, TimeSpan.TicksPerMinute);
	}

	[Fact]
	public void AnIconAdOpensItsLinkOnATapUnlessAllAdsAreHidden()
	{
		Boot();
		Ads.SetTotalIcon(1);
		Ads.SetIconUrl("app.example/one", 0);
		Ads.SetIconAdsPosition(150, 230);  // 128 px square from (300, 544): over the screen's centre
		Ads.SetShowIconAds(true);
		Download(url => Ads.SetIconImage(url, 0), "iconAd0.png");
		Frames(0.1f);

		// While all ads are hidden, the tap reaches the home background and opens no link.
		Ads.HideAllAds(true);
		Tap("Home/bg_home");
		Assert.DoesNotContain("OpenURL", Log);
		Ads.HideAllAds(false);
		Tap("Home/bg_home");
		Assert.Contains("Application.OpenURL(http://app.example/one)", Log);
		Assert.True(Ads.IsShowingHouseAds());  // the tap is absorbed until the next frame
		Frames(1 / 60f);
		Assert.False(Ads.IsShowingHouseAds());
		// OnGUI runs for several events in the frame of a tap: the link opens once.
		Input.mouseDown = true;
		Ads.SendMessage("OnGUI");
		Ads.SendMessage("OnGUI");
		Assert.Equal(2, Count(Log, "OpenURL"));
	}

	[Fact]
	public void WebViewIconAndAdsGoThroughThePhoneBridge()
	{
		Boot();
		Ads.SetWebViewIconPosition(AdsPosition.BOTTOM);
		Ads.HideWebViewIcon();
		Ads.InitWebViewAds("web.example/ads", 300, 250);
		Ads.SetWebViewAdsPosition(10, 20);
		Ads.ShowWebViewAds();
		Ads.HideWebViewAds();
		// Keeps only the bridge calls for the web view, cut from "CallStatic(" on, so their exact
		// order can be compared.
		string[] calls = Log.Split('\n').Where(l => l.Contains("CommonFunction).CallStatic(") && (l.Contains("WebViewIcon") || l.Contains("WebViewGravity") || l.Contains("WebViewAds")))
			.Select(l => l.Substring(l.IndexOf("CallStatic(")).TrimEnd()).ToArray();
		// The first three calls come from Boot; BOTTOM is sent as gravity 0, and initWebViewAds
		// carries the given width and height followed by 640 and 1136.
		Assert.Equal(new[] {
			"CallStatic(initWebViewIcon)", "CallStatic(setWebViewGravity, 1)", "CallStatic(showWebViewIcon)",
			"CallStatic(setWebViewGravity, 0)", "CallStatic(hideWebViewIcon)",
			"CallStatic(initWebViewAds, web.example/ads, 300, 250, 640, 1136)", "CallStatic(setWebViewAdsPosition, 10, 20)",
			"CallStatic(showWebViewAds)", "CallStatic(hideWebViewAds)" }, calls);
	}

	[Fact]
	public void PlayhavenRequestsOnEveryThirdCallAndTheCountSurvivesARestart()
	{
		Boot();
		Ads.ShowPlayhavenInterstitial("more");
		Ads.ShowPlayhavenInterstitial("more");
		// After two calls the counter is 2 and no request has been sent.
		Assert.Equal(2, DataManager.Load("KEY_ADS_INTERSTITIAL", 0));
		EngineLoop.Quit();
		Boot();
		Ads.ShowPlayhavenInterstitial("more");
		Ads.ShowPlayhavenInterstitial("more");
		// The saved count carries over the restart: the third call (2 → 3) sends the one request
		// and starts the count again, and the fourth leaves it at 1.
		Assert.Equal(1, DataManager.Load("KEY_ADS_INTERSTITIAL", 0));
		Assert.Equal(1, Count(Log, "[Playhaven] sendContentRequest(more, True, True)"));
	}

	[Fact]
	public void HouseAndDialogAdsWaitForTheirFrequencySinceTheSavedTime()
	{
		// Both times are set before Boot, so the run starts as if both ads had just been shown.
		string recent = DateTime.Now.Ticks.ToString();
		PlayerPrefs.SetString("KEY_LAST_HOUSE_ADS_TIME", recent);
		PlayerPrefs.SetString("KEY_LAST_DIALOG_ADS_TIME", recent);
		Boot();
		Download(Ads.SetHouseImage, "houseAd.png");
		Ads.SetDialogAdsText("Try d");
		Ads.SetDialogAdsUrl("d.example");
		Ads.SetDialogAdsFreq(30);
		Frames(0.1f);
		Ads.ShowDialogAds();
		// The house ad frequency left at its setting and the dialog frequency of 30 both hold the
		// ads back against a time saved just now, so the dialog time is left untouched.
		Assert.False(Ads.IsShowingHouseAds());
		Assert.Equal(recent, PlayerPrefs.GetString("KEY_LAST_DIALOG_ADS_TIME"));
		Assert.DoesNotContain("showDialogAds", Log);

		// With a frequency of 0 both ads pass on the next frames, and the dialog time is written
		// again.
		Ads.SetHouseAdsFreq(0);
		Ads.SetDialogAdsFreq(0);
		Frames(0.1f);
		Assert.True(Ads.IsShowingHouseAds());
		Assert.NotEqual(recent, PlayerPrefs.GetString("KEY_LAST_DIALOG_ADS_TIME"));
		Ads.ShowDialogAds();
		Assert.Contains("CallStatic(showDialogAds, Notice, Try d, Cancel, Install, http://d.example)", Log);
	}
}
