/*
 * Drives the game screen through the shared LevelTest harness: each test opens a level by
 * zero-based index, taps UI objects found by their scene path, advances time with Frames, and then
 * checks the game state, the audio sources, saved counters and the lines collected in Log. The
 * small helpers read the scene objects the assertions need. They return the audio sources on the
 * audio manager, whether the result screen's home button accepts input, a saved integer that reads
 * 0 when unset, and the sprite name on the tutorial overlay. Stage labels and scene names are
 * one-based, so level index 4 is "STAGE  05" and scene Game_5.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs 6 and 8: the game screen's buttons, review and interstitials, and the tutorial of stage 1.</summary>
public class GameScreenTests : LevelTest
{
	/// <summary>
	/// The tests rely on the order of these sources: index 0 carries the music and index 2 the
	/// progress meter's sound.
	/// </summary>
	private static AudioSource[] Sources() { return AudioManager.Instance.GetComponents<AudioSource>(); }

	/// <summary>
	/// Stands in for whether the result screen takes input; while the review prompt is up it stays
	/// false.
	/// </summary>
	private static bool ResultButtonsOn() { return GameObject.Find("Result/btn_icon_result_home_off").GetComponent<Button>().interactable; }

	private static int Saved(string key) { return DataManager.Load(key, 0); }

	/// <summary>
	/// The tutorial overlay is the object named "none"; its sprite name, t1 to t10, tells which
	/// page is showing.
	/// </summary>
	private static string TutorialPage() { return GameObject.Find("none").GetComponent<Image>().sprite.name; }

	[Fact]
	public void TheStageLabelHintCountPauseResumeAndNavigation()
	{
		OpenLevel(4);
		Assert.Equal("STAGE  05", GameObject.Find("Label").GetComponent<BaseUILabel>().GetText());
		// A save with nothing spent shows three hints.
		Assert.Equal("×3", ButtonText("Game/btn_hint_off"));
		// Half progress starts the meter's sound; the short Frames call lets it begin before the
		// sources are checked.
		Find<GameUI>().SetProgress(50);
		Frames(0.2f);
		AudioSource music = Sources()[0], meter = Sources()[2];
		Assert.True(music.isPlaying && meter.isPlaying);

		// Pausing pauses both sources rather than stopping them, so resuming carries on from where
		// they were.
		Tap("Game/btn_pause_off");
		Assert.Equal(GameState.PAUSE, State);
		Assert.True(Shown("Game/tx_pause"));
		Assert.True(music.isPaused && meter.isPaused);
		Tap("Game/btn_close_off");
		Assert.Equal(GameState.GAMING, State);
		Assert.False(Shown("Game/tx_pause"));
		Assert.True(music.isPlaying && meter.isPlaying);

		// Retry reloads the same stage through the loading screen; four seconds covers its wait
		// before Game_5 loads.
		Tap("Game/btn_icon_retry_off");
		Frames(4);
		Assert.Contains("Scene loaded: Game_5", Log);
		// The pause overlay reuses the result screen's home and stage list buttons.
		Tap("Game/btn_pause_off");
		Tap("Result/btn_icon_result_home_off");
		Assert.Contains("Go to Home scene", Log);
		// Home left the game, so the level is opened again before trying the stage list button.
		OpenLevel(4);
		Tap("Game/btn_pause_off");
		Tap("Result/btn_icon_result_stagelist_off");
		Assert.Contains("Go to Stage scene", Log);
	}

	[Fact]
	public void AResultTogglesItsBreakdownSharesAndGoesToTheNextStage()
	{
		// Index 1 is stage 2; dropping its block wins.
		OpenLevel(1);
		DropBlock();
		Assert.False(Shown("Result/bg_score"));
		// The score button shows the breakdown panel, and tapping the panel itself hides it again.
		Tap("Result/btn_score_off");
		Assert.True(Shown("Result/bg_score"));
		Tap("Result/bg_score");
		Assert.False(Shown("Result/bg_score"));

		// The shared text names the one-based stage, here 2.
		Tap("Result/btn_twitter");
		Assert.Contains("CallStatic(setGameShareInfo, G, 物理パズル「G」 Stage 2、", Log);
		Assert.Contains("CallStatic(showGameShareTwitter)", Log);

		// Next stage raises the level index from 1 to 2, which is scene Game_3.
		Tap("Result/btn_tx_nextstage_off");
		Assert.Equal(2, Core.Instance.GetGameLevel());
		Assert.Contains("Go to Game_3 scene", Log);
	}

	[Fact]
	public void TheThirdStageAsksForAReviewAndRatingGivesThreeHintsUpToTen()
	{
		// Three hints plus 6 makes 9; rating then adds 3 for 12, which is capped at 10.
		Core.Instance.SetHint(6);
		// Index 2 is stage 3, whose clear brings up the review prompt.
		OpenLevel(2);
		DropBlock();
		Assert.True(Shown("Review/btn_evaluate_off"));
		Assert.False(ResultButtonsOn());
		// The interstitial counter does not move while the prompt is up; rating counts it, as the
		// check after the tap shows.
		Assert.Equal(0, Saved(ConstantRes.KEY_ADS_TIMES));

		Tap("Review/btn_evaluate_off");
		Assert.Contains("CallStatic(rateApp)", Log);
		// Once rated, the review flag is false, which later blocks the stage 3 prompt.
		Assert.False(DataManager.Load(ConstantRes.KEY_REVIEW, true));
		Assert.Equal(10, Saved(ConstantRes.KEY_GAME_HINT));
		Assert.Equal("×10", ButtonText("Game/btn_hint_off"));
		Assert.Equal(1, Saved(ConstantRes.KEY_ADS_TIMES));
		Assert.False(ResultButtonsOn());
		// The result buttons come back only after about a second.
		Frames(1.1f);
		Assert.True(ResultButtonsOn());
		// the prompt of stage 3 leaves the clear count running
		Assert.Equal(1, Saved(ConstantRes.KEY_CLEAR_REVIEW));
	}

	[Fact]
	public void EveryTenthClearAsksForAReviewUntilRatedAndEveryThirdResultAddsAnInterstitial()
	{
		// Starting from 8 clears, this clear makes 9 with no prompt, and the next one makes 10,
		// prompts and resets to 0.
		DataManager.Save(ConstantRes.KEY_CLEAR_REVIEW, 8);
		OpenLevel(5);
		DropBlock();
		Assert.False(Shown("Review/btn_evaluate_off"));
		Assert.Equal(9, Saved(ConstantRes.KEY_CLEAR_REVIEW));
		Assert.Equal(1, Saved(ConstantRes.KEY_ADS_TIMES));

		OpenLevel(5);
		DropBlock();
		Assert.True(Shown("Review/btn_evaluate_off"));
		Assert.Equal(0, Saved(ConstantRes.KEY_CLEAR_REVIEW));
		Tap("Review/btn_close");
		Assert.True(ResultButtonsOn());
		Assert.Equal(2, Saved(ConstantRes.KEY_ADS_TIMES));

		// The third result in a row wraps the interstitial counter from 2 to 0.
		OpenLevel(5);
		DropBlock();
		Assert.Equal(0, Saved(ConstantRes.KEY_ADS_TIMES));
		// The interstitial call is not logged at the moment of the result; it follows within a
		// second.
		Assert.DoesNotContain("showAdfurikunInterstitial", Log);
		Frames(1);
		Assert.Contains("CallStatic(showAdfurikunInterstitial)", Log);

		// With the review marked as done, stage 3 no longer asks.
		DataManager.Save(ConstantRes.KEY_REVIEW, false);
		OpenLevel(2);
		DropBlock();
		Assert.False(Shown("Review/btn_evaluate_off"));
	}

	[Fact]
	public void TheTutorialPagesThroughComesBackAfterTheFirstBallAndIsSavedAsDone()
	{
		// Level index 0 opens paused on tutorial page t1.
		OpenLevel(0);
		Assert.Equal(GameState.PAUSE, State);
		Assert.Equal("t1", TutorialPage());
		for (int page = 2; page <= 7; page++)
		{
			Tap("none");
			Assert.Equal("t" + page, TutorialPage());
		}
		// The tap after page t7 closes the overlay and resumes play.
		Tap("none");
		Assert.False(Shown("none"));
		Assert.Equal(GameState.GAMING, State);

		// Moving the ball as if it were shot brings the tutorial back on page t8 and pauses again.
		Pointer.Move("Bullet", new Vector3(0, 0.5f, 21));
		Assert.Equal(GameState.PAUSE, State);
		Assert.Equal("t8", TutorialPage());
		Tap("none");
		Tap("none");
		Assert.Equal("t10", TutorialPage());
		// On pages t8 to t10 the done flag is still unsaved or true; only the last tap saves it as
		// false.
		Assert.True(DataManager.Load(ConstantRes.KEY_TUTORIAL + "_0", true));
		Tap("none");
		Assert.False(Shown("none"));
		Assert.False(DataManager.Load(ConstantRes.KEY_TUTORIAL + "_0", true));

		// With the flag saved, the level opens straight into play with no overlay.
		OpenLevel(0);
		Assert.Equal(GameState.GAMING, State);
		Assert.False(Shown("none"));
	}
}
