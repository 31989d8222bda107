using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>What the level, game screen and hint tests share: a level played through the Player's scene.</summary>
public abstract class LevelTest : EngineTest
{
	protected LevelTest() { Boot(); }

	protected static GameState State { get { return Core.Instance.GetState(); } }

	protected static bool Shown(string name) { return GameObject.Find(name) != null; }

	protected static string ButtonText(string name) { return GameObject.Find(name).GetComponent<BaseUIButton>().GetLabel().GetText(); }

	/// <summary>Physics' part: the block falls off the level; the result shows two seconds later.</summary>
	protected static void DropBlock(float wait = 2.2f)
	{
		Pointer.Move("Block", new Vector3(0, -11, 10));
		Frames(wait);
	}

	protected static int TotalScore() { return int.Parse(ButtonText("Result/btn_score_off").Replace("Total Score ", "")); }
}

/// <summary>Job 5: a level plays to its end, won or lost, scored and saved.</summary>
public class LevelTests : LevelTest
{
	/// <summary>The meter's digit slots and percent sign, beside the meter on its canvas ("-" when hidden).</summary>
	private static string[] DigitSprites()
	{
		return GameObject.Find("Game/bg_mater").transform.parent.Cast<Transform>()
			.Where(t => t.name == "Game/tx_mater_number")
			.Select(t => t.gameObject.activeSelf ? t.GetComponent<Image>().sprite.name : "-").ToArray();
	}

	[Fact]
	public void AFallenBlockFillsTheMeterAndWinsWhenNothingMoves()
	{
		OpenLevel(1);
		Assert.Equal(GameState.GAMING, State);
		Frames(1);
		Tap("Game/btn_pause_off");
		Frames(3);
		Tap("Game/btn_close_off");

		DropBlock(1.9f);
		Assert.Equal(1f, GameObject.Find("Game/bg_mater").GetComponent<Image>().fillAmount, 2);
		Assert.Equal(new[] { "tx_mater_number_1", "tx_mater_number_0", "tx_mater_number_0", "tx_mater_number_10" }, DigitSprites());
		Assert.Equal(GameState.GAMEOVER, State);
		Assert.False(Shown("Result/btn_score_off"));

		Frames(0.2f);
		Assert.Equal(GameState.RESULT, State);
		// one ball left (1000) and about 9 s of the 10 left: the 3 s paused did not count
		int score = TotalScore();
		Assert.InRange(score, 1880, 1900);
		Assert.Equal(2, DataManager.Load(ConstantRes.KEY_GAME_UNLOCK, 0));
		Assert.Equal(2, DataManager.Load(ConstantRes.KEY_GAME_TOTALSTAR, 0));
		Assert.Contains("[Social] ReportScore(2, " + ConstantRes.LEADERBOARD_ID + ")", Log);
	}

	[Fact]
	public void ASpentBallWithTheBlockStandingLosesWithStageManagersLoseScore()
	{
		OpenLevel(1);
		Frames(5);
		Pointer.Move("Bullet", new Vector3(0, 0.5f, 21));
		Frames(2.2f);

		Assert.Equal(GameState.RESULT, State);
		Assert.True(Shown("Result/btn_tx_retry_off"));
		float timer = (float)typeof(StageManager).GetField("_timer", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(StageManager.Instance);
		Assert.InRange(timer, 4.8f, 5f);
		// no ball left, one block x 100, and 1000 less 100 a second left
		Assert.Equal(100 + 1000 - (int)(timer * 100), TotalScore());
		Assert.Equal(0, DataManager.Load(ConstantRes.KEY_GAME_UNLOCK, 0));
	}

	[Fact]
	public void StarsLeaveOutTheTimeBeatEachThresholdAndOnlyTheBestIsKept()
	{
		// points of knocked obstacles on top of the unused ball's 1000, against {1200, 1800}
		int[] points = { 200, 801, 201, 0 };
		int[] best = { 1, 3, 3, 3 };
		for (int i = 0; i < points.Length; i++)
		{
			OpenLevel(1);
			StageManager.Instance.AddObjectScore(points[i]);
			DropBlock();
			Assert.Equal(best[i], DataManager.Load(ConstantRes.KEY_GAME_STAR + "_1", 1));
		}
		// level 0 unsaved counts 1: total 2 then 4, reported only when it grew
		Assert.Equal(4, DataManager.Load(ConstantRes.KEY_GAME_TOTALSTAR, 0));
		Assert.Equal(2, Log.Split("[Social] ReportScore").Length - 1);
		Assert.Equal(2, DataManager.Load(ConstantRes.KEY_GAME_UNLOCK, 0));
	}

	[Fact]
	public void TheNextStageAfterStageFiftyIsStageOne()
	{
		OpenLevel(48);
		Core.Instance.NextLevel();
		Assert.Equal(49, Core.Instance.GetGameLevel());
		Core.Instance.NextLevel();
		Assert.Equal(0, Core.Instance.GetGameLevel());
		Assert.Contains("Go to Game_50 scene", Log);
		Frames(4);
		Assert.Contains("Scene loaded: Game_1", Log);
	}
}
