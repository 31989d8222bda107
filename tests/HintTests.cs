/*
 * Exercises the hint dialog opened from the game screen's hint button while the game is paused.
 * Spending a hint opens a solution view through a static Android call, and play resumes only once
 * that view reports itself hidden. With no hints the movie button first tries Unity Ads, then
 * AdColony, and with neither it falls back to a native no-video dialog.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

/// <summary>Job 7: hints, spent on the solution video or earned by watching an ad.</summary>
public class HintTests : LevelTest
{
	[Fact]
	public void YesSpendsAHintAndStaysPausedWhileTheVideoViewIsUp()
	{
		// The lambda captures this local, so setting it to false later changes what the view
		// reports.
		bool videoUp = true;
		// Only the visibility query gets an answer; every other call returns null.
		AndroidJavaObject.StandInAnswer = (method, args) => method == "isWebViewTubeVisible" ? (object)videoUp : null;
		try
		{
			OpenLevel(4);
			Tap("Game/btn_hint_off");
			Assert.Equal(GameState.PAUSE, State);
			Tap("Hint/btn_hint_use_yes");
			// Three hints less the one spent leaves 2.
			Assert.Equal(2, DataManager.Load(ConstantRes.KEY_GAME_HINT, 0));
			Assert.Equal("×2", ButtonText("Game/btn_hint_off"));
			// The view gets the one-based stage, 5 for index 4.
			Assert.Contains("CallStatic(showWebViewTube, 5)", Log);
			Assert.False(Shown("Hint/btn_hint_use_yes"));
			// Source 1 carries the music that plays while the view is up.
			AudioSource hintMusic = AudioManager.Instance.GetComponents<AudioSource>()[1];
			Frames(3);
			Assert.Equal(GameState.PAUSE, State);
			Assert.True(hintMusic.isPlaying);

			// The view's visibility is polled, so within 0.1 s of it hiding the game resumes and
			// the hint music stops.
			videoUp = false;
			Frames(0.1f);
			Assert.Equal(GameState.GAMING, State);
			Assert.False(hintMusic.isPlaying);
		}
		finally { AndroidJavaObject.StandInAnswer = null; }
	}

	[Fact]
	public void WithoutHintsUnityAdsThenAdColonyGrantOneAndWithNeitherTheNoVideoDialogShows()
	{
		// Three less 3 leaves 0, so the dialog shows the movie button instead of yes.
		Core.Instance.SetHint(-3);
		OpenLevel(4);
		Tap("Game/btn_hint_off");
		Assert.Equal(GameState.PAUSE, State);
		Tap("Hint/btn_hint_movie");
		Assert.Contains("[UnityAds] Show(", Log);
		Assert.Equal(1, Core.Instance.GetHint());
		Assert.Equal("×1", ButtonText("Game/btn_hint_off"));
		Assert.True(Shown("Hint/btn_hint_use_yes"));
		Assert.False(Shown("Hint/btn_hint_movie"));
		Assert.Equal(GameState.PAUSE, State);
		Tap("Hint/btn_hint_use_no");
		Assert.Equal(GameState.GAMING, State);

		// Back to 0, and with Unity Ads reset the same tap falls through to AdColony's reward.
		Core.Instance.SetHint(-1);
		Advertisement.StandInReset();
		Tap("Game/btn_hint_off");
		Tap("Hint/btn_hint_movie");
		Assert.Contains("V4VC SUCCESS", Log);
		Assert.Equal(1, DataManager.Load(ConstantRes.KEY_GAME_HINT, 0));
		Assert.True(Shown("Hint/btn_hint_use_yes"));

		Tap("Hint/btn_hint_use_no");
		// One less 1 leaves 0 again; with both networks reset nothing grants a hint.
		Core.Instance.SetHint(-1);
		AdColony.StandInReset();
		Tap("Game/btn_hint_off");
		Tap("Hint/btn_hint_movie");
		Assert.Contains("CallStatic(showNoVideoAdsDialog)", Log);
		Assert.Equal(0, Core.Instance.GetHint());
		Assert.True(Shown("Hint/btn_hint_movie"));
		Assert.Equal(GameState.PAUSE, State);
	}
}
