/*
 * Boots the first scene and checks three things: what Core holds once Home is reached, and which
 * SDK calls the engine Log records and in what order. The English and Japanese runs differ only in
 * culture, and that picks the ad branch. English uses AdMob and Playhaven, Japanese uses Adstir
 * and Adfurikun, and UnityAds and AdColony are configured in both.
 */
using System.Globalization;
using UnityEngine;
using Xunit;

/// <summary>Job 1: the first scene with BootStrap reaches Home through Core.Init.</summary>
public class StartTests : EngineTest
{
	[Fact]
	public void BootReachesHomeWithCoreInitialisedMusicAndTheEnglishSdks()
	{
		Boot();

		Assert.NotNull(Find<HomeUI>());
		Assert.Null(Find<BootStrap>());
		// A fresh start gives 3 hints; the last test shows that a saved count replaces it.
		Assert.Equal(3, Core.Instance.GetHint());
		AudioSource music = AudioManager.Instance.GetComponent<AudioSource>();
		Assert.True(music.isPlaying && music.clip.name == ConstantRes.SOUND_BGM_HOME);
		Assert.Contains("CallStatic(preLoadUrl, " + ConstantRes.ADS_MOREAPP + "l=en&os=android&pn=", Log);
		Assert.Contains("[WWW] POST", Log);
		Assert.Contains("[AdMob] new BannerView(" + ConstantRes.ADS_ADMOB_BANNER_KEY, Log);
		Assert.Contains("[Playhaven] init(" + ConstantRes.ADS_PLAYHAVEN_TOKEN, Log);
		Assert.Contains("[UnityAds] Initialize(" + ConstantRes.ADS_UNITY_APPID, Log);
		Assert.Contains("[AdColony] Configure(", Log);
		Assert.DoesNotContain("Adfurikun", Log);
		Assert.False(Social.localUser.authenticated);
		// Core must finish its Init before Home is loaded.
		Assert.True(Log.IndexOf("Core inited!") < Log.IndexOf("Scene loaded: Home"));
	}

	[Fact]
	public void AJapaneseRunTakesTheAdstirAndAdfurikunBranch()
	{
		CultureInfo culture = CultureInfo.CurrentCulture;
		CultureInfo.CurrentCulture = new CultureInfo("ja-JP");
		try
		{
			Boot();
		}
		finally
		{
			// The culture is restored in finally, so a failing boot does not leave later tests
			// running in Japanese.
			CultureInfo.CurrentCulture = culture;
		}

		Assert.Contains("CallStatic(preLoadUrl, " + ConstantRes.ADS_MOREAPP + "l=ja&os=android&pn=", Log);
		Assert.Contains("CallStatic(initAdfurikunInterstitial, " + ConstantRes.ADS_ADFURIKUN_INTERS + ")", Log);
		Assert.Contains("[Adstir] ShowAd(" + ConstantRes.ADS_ADSTIR_KEY + ", " + ConstantRes.ADS_ADSTIR_ID_BANNER + ",", Log);
		Assert.DoesNotContain("[AdMob]", Log);
		Assert.DoesNotContain("[Playhaven]", Log);
		Assert.Contains("[UnityAds] Initialize(", Log);
		Assert.Contains("[AdColony] Configure(", Log);
	}

	[Fact]
	public void ASavedLoginSignsInAgainAndSavedHintsAreKept()
	{
		// Both values are saved before Boot, so Core finds them when it starts.
		DataManager.Save(ConstantRes.KEY_GOOGLE_PLAY_LOGIN, true);
		DataManager.Save(ConstantRes.KEY_GAME_HINT, 7);

		Boot();

		Assert.True(Social.localUser.authenticated);
		Assert.True(Core.Instance.GetGooglePlayLogin());
		Assert.Equal(7, Core.Instance.GetHint());
		Assert.NotNull(Find<HomeUI>());
	}
}
