/*
 * Drives TutorialUI by tapping named objects and checks each step against Core's game state, the
 * saved hint count and which layers are shown. Play sets the level in Core, opens the registered
 * scene and sets GAMING, so every test starts in play. Layers that pause set PAUSE, and their
 * close buttons set GAMING again. Results are opened directly through ShowWin, ShowLose and
 * ShowReview, and leaving the screen is checked through the log and Core.LoadScene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Job 17: TutorialUI, the alternate game screen. No scene the scripts load names it, so
/// it is held as such a scene would hold it: a Main Camera and TutorialUI, beside the persistent Core.</summary>
public class TutorialUITests : EngineTest
{
	private const string Scene = "TutorialUI";

	public TutorialUITests()
	{
		// Registering in the constructor makes the scene loadable in each test; it builds only a
		// Main Camera and a TutorialUI object.
		EngineLoop.RegisterScene(Scene, () => { Scenes.MainCamera(); new GameObject("TutorialUI").AddComponent<TutorialUI>(); });
	}

	/// <summary>Opens the screen on the 0-based level, in play (GAMING) as a level's StageManager leaves it.</summary>
	private static TutorialUI Play(int level = 0)
	{
		// The level is 0-based: level 0 shows as "STAGE  01" and level 4 retries as Game_5.
		Core.Instance.SetGameLevel(level);
		Open(Scene);
		Core.Instance.SetState(GameState.GAMING);
		return Find<TutorialUI>();
	}

	private static GameState State { get { return Core.Instance.GetState(); } }

	/// <summary>
	/// GameObject.Find returns only active objects, so this reports whether a layer is visible.
	/// </summary>
	private static bool Shown(string name) { return GameObject.Find(name) != null; }

	/// <summary>
	/// The count is the hint button's own label, written as "×" followed by the number.
	/// </summary>
	private static string HintCount() { return Pointer.Find("Game/btn_hint_off").GetComponent<BaseUIButton>().GetLabel().GetText(); }

	/// <summary>The plain labels of the layer holding the named object, in order.</summary>
	private static string[] Labels(string member)
	{
		List<string> texts = new List<string>();
		// Iterating a Transform visits its direct children, so this reads the named object and its
		// siblings, skipping any without a BaseUILabel.
		foreach (Transform t in Pointer.Find(member).transform.parent)
		{
			BaseUILabel label = t.GetComponent<BaseUILabel>();
			if (label != null) texts.Add(label.GetText());
		}
		return texts.ToArray();
	}

	[Fact]
	public void TheScreenPausesOpensTheStoreSpendsAHintShowsTheResultAndGoesOnThroughCore()
	{
		Boot();
		TutorialUI ui = Play();
		Assert.Equal(new[] { "STAGE  01" }, Labels("Game/obj_game_header"));
		Assert.Equal("×3", HintCount());
		Assert.NotNull(Pointer.Find("Game/btn_pause_off").transform.root.GetComponent<Canvas>());

		Tap("Game/btn_pause_off");
		Assert.Equal(GameState.PAUSE, State);
		Assert.True(Shown("Game/tx_pause"));
		Tap("Game/btn_close_off");
		Assert.Equal(GameState.GAMING, State);
		Assert.False(Shown("Game/tx_pause"));

		Tap("Game/btn_store_off");
		Assert.Equal(GameState.PAUSE, State);
		Assert.True(Shown("Store/tx_store"));
		Tap("Game/btn_close_off");
		Assert.Equal(GameState.GAMING, State);
		Assert.False(Shown("Store/tx_store"));

		Tap("Game/btn_hint_off");
		Assert.Equal(GameState.PAUSE, State);
		Tap("Hint/btn_hint_use_yes");
		Assert.False(Shown("Hint/tx_hint_use"));
		// Using a hint saves at once: 3 becomes 2 both in storage and on the button.
		Assert.Equal(2, DataManager.Load(ConstantRes.KEY_GAME_HINT, -1));
		Assert.Equal("×2", HintCount());
		Image page = null;
		// The first sibling that has a button is the hint page; each tap switches its sprite
		// between h1 and h2.
		foreach (Transform t in Pointer.Find("Game/obj_game_header_hint").transform.parent)
			if (page == null && t.GetComponent<BaseUIButton>() != null) page = t.GetComponent<Image>();
		Assert.Equal("h1", page.sprite.name);
		Pointer.Tap(page.gameObject);
		Assert.Equal("h2", page.sprite.name);
		Pointer.Tap(page.gameObject);
		Assert.Equal("h1", page.sprite.name);
		Tap("Game/btn_close_off");
		Assert.Equal(GameState.GAMING, State);
		Assert.False(Shown("Game/obj_game_header_hint"));

		// The second argument is the total shown on the score button; the last three appear in the
		// breakdown as level score, time bonus and bombs left.
		ui.ShowWin(2, 3000, 1000, 500, 2000);
		Assert.True(Shown("Result/tx_clear_01"));
		Assert.Equal("Total Score 3000", Pointer.Find("Result/btn_score_off").GetComponent<BaseUIButton>().GetLabel().GetText());
		Tap("Result/btn_score_off");
		Assert.Equal(new[] { "Stage 01", "Level Score", "1000", "Time Bonus", "500", "Bomb Left", "2000", "Total Score", "3000" }, Labels("Result/bg_score"));
		Tap("Result/bg_score");
		Assert.False(Shown("Result/bg_score"));

		Tap("Result/btn_tx_nextstage_off");
		Assert.Contains("Go to next level 2 !", Log);
		// The next scene loads only after a few frames; by then Core has moved from level 0 to 1
		// and loaded Game_2.
		Frames(4);
		Assert.Contains("Scene loaded: Game_2", Log);
		Assert.Equal(1, Core.Instance.GetGameLevel());
	}

	[Fact]
	public void WithNoHintsLeftTheShareOfferGrantsOneAndOpensTheConfirmation()
	{
		// Saving zero hints before Boot makes the hint button offer sharing instead of use.
		DataManager.Save(ConstantRes.KEY_GAME_HINT, 0);
		Boot();
		Play();
		Assert.Equal("×0", HintCount());

		Tap("Game/btn_hint_off");
		Assert.Equal(GameState.PAUSE, State);
		Assert.True(Shown("Hint/tx_hint_share"));
		Assert.False(Shown("Hint/tx_hint_use"));
		Tap("Hint/btn_hint_use_no");
		Assert.Equal(GameState.GAMING, State);
		Assert.False(Shown("Hint/tx_hint_share"));

		Tap("Game/btn_hint_off");
		// Sharing grants one hint and goes straight on to the use confirmation, still paused.
		Tap("Hint/btn_hint_share");
		Assert.False(Shown("Hint/tx_hint_share"));
		Assert.True(Shown("Hint/tx_hint_use"));
		Assert.Equal(GameState.PAUSE, State);
		Assert.Equal(1, DataManager.Load(ConstantRes.KEY_GAME_HINT, -1));
		Assert.Equal("×1", HintCount());
		Tap("Hint/btn_hint_use_no");
		Assert.Equal(GameState.GAMING, State);
		Assert.False(Shown("Hint/tx_hint_use"));
	}

	[Fact]
	public void TheReviewPromptPausesUntilEitherButtonAndPauseIsIgnoredAfterGameOver()
	{
		Boot();
		TutorialUI ui = Play();
		foreach (string button in new[] { "Review/btn_evaluate_off", "Review/btn_close" })
		{
			ui.ShowReview();
			Assert.Equal(GameState.PAUSE, State);
			Tap(button);
			Assert.Equal(GameState.GAMING, State);
			Assert.False(Shown("Review/obj_evaluate_frame"));
		}

		// After game over, the pause button changes neither the state nor the layers.
		Core.Instance.SetState(GameState.GAMEOVER);
		Tap("Game/btn_pause_off");
		Assert.Equal(GameState.GAMEOVER, State);
		Assert.False(Shown("Game/tx_pause"));
	}

	[Fact]
	public void TheLoseLayerRetriesAndThePauseLayerGoesHomeOrToTheStageList()
	{
		Boot();
		Play(4).ShowLose(1200, 200, 0, 1000);
		Assert.True(Shown("Result/tx_failed_01"));
		Assert.Equal("Total Score 1200", Pointer.Find("Result/btn_score_off").GetComponent<BaseUIButton>().GetLabel().GetText());
		Tap("Result/btn_tx_retry_off");
		Assert.Contains("Reload current level 5 !", Log);
		// Retrying on 0-based level 4 asks Core for Game_5 and keeps the level at 4.
		Assert.Equal("Game_5", Core.Instance.LoadScene());
		Assert.Equal(4, Core.Instance.GetGameLevel());
		Assert.NotNull(Find<LoadingUI>());

		foreach (string scene in new[] { "Home", "Stage" })
		{
			Play();
			Tap("Game/btn_pause_off");
			Tap(scene == "Home" ? "Result/btn_icon_result_home_off" : "Result/btn_icon_result_stagelist_off");
			Assert.Equal(scene, Core.Instance.LoadScene());
			Assert.NotNull(Find<LoadingUI>());
		}
	}
}
