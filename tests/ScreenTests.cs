/*
 * Drives Home, the loading screen and the stage list through the Player, starting from Boot or
 * Open and tapping objects by their scene path. The checks read the music source, sprite names,
 * raw and encrypted saved values, and the static calls and ad calls collected in Log. The stage
 * list's scroll content has one child for each of the 50 stages, named by state: cleared with a
 * star count, open but not cleared, or locked. Its pages scroll by BaseUIFactory.WIDTH, one page
 * per step.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs 2-4: Home, Loading and the stage list, played through the Player.</summary>
public class ScreenTests : EngineTest
{
	/// <summary>
	/// The first audio source on the audio manager carries the background music.
	/// </summary>
	private static AudioSource Music() { return AudioManager.Instance.GetComponent<AudioSource>(); }

	private static string SpriteOf(string name) { return GameObject.Find(name).GetComponent<Image>().sprite.name; }

	// The scroll view's content: one button or lock a stage, in stage order.
	private static Transform Stages() { return Find<BaseUIScrollView>().GetComponentInChildren<BaseUINode>().transform; }

	/// <summary>
	/// Duplicates LevelTest's helper, because this class derives only from EngineTest.
	/// </summary>
	private static bool Shown(string name) { return GameObject.Find(name) != null; }

	[Fact]
	public void HomeButtonsReachSoundPhoneLeaderboardAndThroughLoadingTheStageList()
	{
		// Boot opens Home with the music playing.
		Boot();
		// The sound toggle stops the music, saves 0 under the raw PlayerPrefs key rather than
		// through DataManager, and swaps the icon sprite; a second tap restarts the Home music.
		Tap("Home/btn_icon_sound_off");
		Assert.False(Music().isPlaying);
		Assert.Equal(0, PlayerPrefs.GetInt("KEY_SOUND", 1));
		Assert.Equal("btn_icon_soundoff_off", SpriteOf("Home/btn_icon_sound_off"));
		Tap("Home/btn_icon_sound_off");
		Assert.True(Music().isPlaying && Music().clip.name == ConstantRes.SOUND_BGM_HOME);
		Assert.Equal("btn_icon_sound_off", SpriteOf("Home/btn_icon_sound_off"));

		Tap("Home/btn_icon_share_off");
		Assert.Contains("CallStatic(setGameShareInfo, G, シンプルだけど難しい", Log);
		Assert.Contains("CallStatic(showGameShare)", Log);
		Tap("Home/btn_icon_moreapps_off");
		// The more-apps address carries the current language, en here.
		Assert.Contains("CallStatic(openUrl, " + ConstantRes.ADS_MOREAPP + "l=en&os=android&pn=", Log);

		// The first ranking tap only signs in and saves the login flag; the leaderboard opens on
		// the second tap.
		Tap("Home/btn_icon_ranking_off");
		Assert.True(DataManager.Load(ConstantRes.KEY_GOOGLE_PLAY_LOGIN, false));
		Assert.DoesNotContain("ShowLeaderboardUI", Log);
		Tap("Home/btn_icon_ranking_off");
		// Carriage returns are removed so the check works with either line ending.
		Assert.Contains("[Social] ShowLeaderboardUI\n", Log.Replace("\r", ""));

		// Play goes to the loading screen, and after four seconds the stage list is up.
		Tap("Home/btn_play_off");
		Assert.NotNull(Find<LoadingUI>());
		Frames(4);
		Assert.NotNull(Find<StageUI>());
	}

	[Fact]
	public void HomeOpensWithTheSoundOffIconWhenSoundWasSavedOffAndTurnsItBackOn()
	{
		// With sound saved off, Home starts silent and its icon object carries the sound-off name.
		PlayerPrefs.SetInt("KEY_SOUND", 0);
		Boot();
		Assert.False(Music().isPlaying);
		Tap("Home/btn_icon_soundoff_off");
		Assert.True(Music().isPlaying);
		Assert.Equal(1, PlayerPrefs.GetInt("KEY_SOUND", 0));
		Assert.Equal("btn_icon_sound_off", SpriteOf("Home/btn_icon_soundoff_off"));
	}

	[Fact]
	public void MoreAppsInJapaneseAsksForTheJapaneseList()
	{
		CultureInfo culture = CultureInfo.CurrentCulture;
		// The culture is restored in finally, so it is reset even if the tap throws, before the
		// assertion is checked.
		CultureInfo.CurrentCulture = new CultureInfo("ja-JP");
		try
		{
			Open("Home");
			Tap("Home/btn_icon_moreapps_off");
		}
		finally
		{
			CultureInfo.CurrentCulture = culture;
		}
		Assert.Contains("CallStatic(openUrl, " + ConstantRes.ADS_MOREAPP + "l=ja&os=android&pn=", Log);
	}

	[Fact]
	public void LoadingAnimatesShowsTheRectangleThenAfterThreeSecondsOpensTheAskedScene()
	{
		// Going to a scene passes through the loading screen, which is up after two frames and
		// shows a 300x250 ad at the bottom.
		Core.Instance.GoToScene("Game_2");
		EngineLoop.RunFrame();
		EngineLoop.RunFrame();
		Assert.NotNull(Find<LoadingUI>());
		Assert.Contains("[Adstir] ShowAd(" + ConstantRes.ADS_ADSTIR_KEY + ", " + ConstantRes.ADS_ADSTIR_ID_IAB + ", 300x250, BOTTOM)", Log);

		HashSet<string> frames = new HashSet<string>();
		// Thirty frames are enough to see all four loading sprites cycle.
		for (int i = 0; i < 30; i++)
		{
			frames.Add(SpriteOf("Home/loading_01"));
			EngineLoop.RunFrame();
		}
		Assert.Equal(new[] { "loading_01", "loading_02", "loading_03", "loading_04" }, frames);

		// The switch waits about three seconds: before it, neither the ad is hidden nor the scene
		// loaded, and 0.2 s later both have happened.
		Frames(2.4f);
		Assert.DoesNotContain("HideAd", Log);
		Assert.DoesNotContain("Scene loaded: Game_2", Log);
		Frames(0.2f);
		Assert.Contains("[Adstir] HideAd(" + ConstantRes.ADS_ADSTIR_KEY, Log);
		Assert.Contains("OMG 4. Next scene loaded, activate", Log);
		Assert.Contains("Scene loaded: Game_2", Log);
		Assert.NotNull(Find<GameUI>());
		Assert.Null(Find<LoadingUI>());
	}

	[Fact]
	public void StageListShowsSavedProgressAndAStageButtonOpensItsLevel()
	{
		// Saved state: 17 stages unlocked, 3 stars on index 2 and 2 stars on index 5.
		DataManager.Save(ConstantRes.KEY_GAME_UNLOCK, 17);
		DataManager.Save(ConstantRes.KEY_GAME_STAR + "_2", 3);
		DataManager.Save(ConstantRes.KEY_GAME_STAR + "_5", 2);
		Open("Stage");

		Transform stages = Stages();
		Assert.Equal(50, stages.childCount);
		for (int i = 0; i < 50; i++)
		{
			// Below index 17 a stage is cleared with its saved stars (1 when none are saved),
			// index 17 is open but not cleared, and every later stage is locked.
			string expected = i == 2 ? "Stage/btn_clear_stage_3" : i == 5 ? "Stage/btn_clear_stage_2"
				: i < 17 ? "Stage/btn_clear_stage_1" : i == 17 ? "Stage/btn_noclear_stage" : "Stage/obj_lock";
			Assert.Equal(expected, stages.GetChild(i).name);
		}

		// Tapping index 5 sets level 5 and loads the one-based scene Game_6.
		Assert.True(Pointer.Tap(stages.GetChild(5).gameObject));
		Assert.Equal(5, Core.Instance.GetGameLevel());
		Frames(4);
		Assert.Contains("Go to Game_6 scene", Log);
		Assert.NotNull(Find<GameUI>());
	}

	[Fact]
	public void OnAFreshSaveArrowsPageAndHideAtTheEndsSwipesSnapAndHomeGoesBack()
	{
		// On a fresh save only stage 0 is open and the list starts on page 0, with the left arrow
		// hidden.
		Open("Stage");
		BaseUIScrollView view = Find<BaseUIScrollView>();
		Assert.Equal("Stage/btn_noclear_stage", Stages().GetChild(0).name);
		Assert.Equal("Stage/obj_lock", Stages().GetChild(1).name);
		Assert.False(Shown("Stage/obj_yajirusi_left"));
		Tap("Stage/obj_yajirusi");
		Tap("Stage/obj_yajirusi");
		Assert.True(Shown("Stage/obj_yajirusi_left") && Shown("Stage/obj_yajirusi"));
		// Three taps on the right arrow reach page 3, the last one, where that arrow hides and the
		// content sits at -3 × WIDTH.
		Tap("Stage/obj_yajirusi");
		Assert.Equal(3, view.GetCurrentPage());
		Assert.False(Shown("Stage/obj_yajirusi"));
		Assert.Equal(-3 * BaseUIFactory.WIDTH, Stages().GetComponent<RectTransform>().anchoredPosition.x, 1);

		// A 200-pixel drag to the right turns back one page, while a 50-pixel drag to the left is
		// too short to turn and the view snaps back to page 2.
		Assert.True(Pointer.Drag("ScrollView", 200, 500, 400, 500));
		Assert.Equal(2, view.GetCurrentPage());
		Assert.True(Pointer.Drag("ScrollView", 300, 500, 250, 500));
		Assert.Equal(2, view.GetCurrentPage());
		Assert.Equal(-2 * BaseUIFactory.WIDTH, Stages().GetComponent<RectTransform>().anchoredPosition.x, 1);
		// Two taps on the left arrow return to page 0, where the left arrow hides again.
		Tap("Stage/obj_yajirusi_left");
		Tap("Stage/obj_yajirusi_left");
		Assert.Equal(0, view.GetCurrentPage());
		Assert.False(Shown("Stage/obj_yajirusi_left"));
		Assert.True(Shown("Stage/obj_yajirusi"));

		Tap("Stage/btn_home_off");
		Frames(4);
		Assert.NotNull(Find<HomeUI>());
	}
}
