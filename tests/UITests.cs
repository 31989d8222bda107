using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Job 16: the UI library (BaseUIFactory, canvas, node, texture, button, label, progress
/// bar, scroll view) as the screens use it, and the actions on an element.</summary>
public class UITests : EngineTest
{
	private BaseUIScrollView _view;

	/// <summary>The stage list, opened after boot; its scroll view kept.</summary>
	private void OpenStageList()
	{
		Boot();
		Open("Stage");
		_view = Find<BaseUIScrollView>();
	}

	private int Page { get { return _view.GetCurrentPage(); } }
	private Vector2 Content { get { return _view.GetComponentInChildren<BaseUINode>().GetPosition(); } }
	private BaseUICanvas Canvas { get { return _view.transform.parent.GetComponent<BaseUICanvas>(); } }

	// Active or not, the first object of that name below the root.
	private static GameObject Child(Transform root, string name)
	{
		foreach (Transform t in root)
		{
			if (t.name == name) return t.gameObject;
			GameObject found = Child(t, name);
			if (found != null) return found;
		}
		return null;
	}

	private static string[] Names(Transform parent) { return parent.Cast<Transform>().Select(t => t.name).ToArray(); }

	[Fact]
	public void TheStageListPagesWithTheArrowsAndASwipe()
	{
		OpenStageList();
		GameObject left = Child(Canvas.transform, "Stage/obj_yajirusi_left");
		Assert.False(left.activeSelf);

		Tap("Stage/obj_yajirusi");
		Assert.Equal(1, Page);
		Assert.Equal(-640f, Content.x);
		Assert.True(left.activeSelf);

		Assert.True(Pointer.Drag("ScrollView", 500, 500, 100, 500));
		Assert.Equal(2, Page);
		Assert.Equal(-1280f, Content.x);
	}

	[Fact]
	public void TheFactoryNamesPiecesAfterTheirSpritesAndSizesTheCanvasByTheScreenHeight()
	{
		// A 3:4 tablet: the layout keeps 1136 high and widens to 1536 * 1136 / 2048 = 852.
		Screen.width = 1536;
		Screen.height = 2048;
		try
		{
			OpenStageList();
			Assert.Equal(new Vector2(852, BaseUIFactory.REF_HEIGHT), Canvas.GetComponent<RectTransform>().sizeDelta);
			CanvasScaler scaler = Canvas.GetComponent<CanvasScaler>();
			Assert.Equal(new Vector2(640, 1136), scaler.referenceResolution);
			Assert.Equal(1f, scaler.matchWidthOrHeight);

			// The first stage's button: its sprite from GUI/Sprites/, sized to it, its label shown
			// once set (the arrows have none); fonts from GUI/Fonts/.
			BaseUIButton stage = GameObject.Find("Stage/btn_noclear_stage").GetComponent<BaseUIButton>();
			Image image = stage.GetComponent<Image>();
			Assert.Equal("btn_noclear_stage", image.sprite.name);
			Assert.Equal(image.sprite.rect.width, stage.GetContentSize().width);
			Assert.Equal("1", stage.GetLabel().GetText());
			Assert.Equal("Arial", BaseUIFactory.AddLabel("x", "Arial", 0, FontStyle.Normal, 28, 1, false).GetComponent<Text>().font.name);
			Assert.Null(GameObject.Find("Stage/obj_yajirusi").GetComponent<BaseUIButton>().GetLabel());

			// A page is the view's width; 100 screen pixels are 55 layout units, under a tenth.
			Tap("Stage/obj_yajirusi");
			Assert.Equal(-852f, Content.x);
			Pointer.Drag("ScrollView", 300, 500, 200, 500);
			Assert.Equal(1, Page);
		}
		finally
		{
			Screen.width = 640;
			Screen.height = 1136;
		}
	}

	[Fact]
	public void ChildrenKeepZOrderAndAreFoundByTagAndRemoved()
	{
		OpenStageList();
		// Added header (2), scroll view (1), background (0): drawn background first.
		Transform[] layers = Canvas.transform.Cast<Transform>().ToArray();
		Assert.Equal(new[] { "Node", "ScrollView", "Node" }, layers.Select(t => t.name).ToArray());
		Transform header = layers[2];
		Assert.Equal("Stage/obj_header_stagelist", Names(header)[0]);

		// Equal z-orders keep the order they were added in; a new piece goes to its place.
		BaseUITexture middle = BaseUIFactory.AddTexture("Stage/obj_lock", 5);
		header.GetComponent<BaseUINode>().addChild(middle);
		Assert.Equal(new[] { "Stage/obj_header_stagelist", "Stage/obj_lock", "Stage/btn_home_off", "Stage/obj_yajirusi_left", "Stage/obj_yajirusi" }, Names(header));

		_view.gameObject.tag = "Finish";
		Assert.Same(_view, Canvas.getChild("Finish"));
		Assert.Null(Canvas.getChild("Player"));

		Canvas.removeChild(_view);
		Assert.Equal(2, layers[0].parent.childCount);
		EngineLoop.RunFrame();
		Assert.True(_view == null);
		Transform canvas = layers[0].parent;
		new GameObject("Plain").transform.SetParent(canvas);  // a child with no BaseUIElement
		Assert.Null(canvas.GetComponent<BaseUICanvas>().getChild("Player"));
	}

	[Fact]
	public void AButtonCallsBackOnlyWhileInteractable()
	{
		OpenStageList();
		BaseUIButton right = GameObject.Find("Stage/obj_yajirusi").GetComponent<BaseUIButton>();
		right.SetInteractable(false);
		Tap("Stage/obj_yajirusi");
		Assert.Equal(0, Page);
		right.SetInteractable(true);
		Tap("Stage/obj_yajirusi");
		Assert.Equal(1, Page);
	}

	[Fact]
	public void ASwipeSnapsToTheNearestPageTurnsPastTheThresholdAndStopsAtTheEnds()
	{
		OpenStageList();
		// 30 px of 640 is under a tenth of a page: back to page 0.
		Pointer.Drag("ScrollView", 300, 500, 270, 500);
		Assert.Equal(0, Page);
		Assert.Equal(0f, Content.x);
		// 100 px is nearer page 0 but past the threshold: one page on.
		Pointer.Drag("ScrollView", 300, 500, 200, 500);
		Assert.Equal(1, Page);
		// A long swipe past the last page (4 pages) stops on it, and the right arrow goes.
		Pointer.Drag("ScrollView", 600, 500, 0, 500);
		Pointer.Drag("ScrollView", 600, 500, 0, 500);
		Pointer.Drag("ScrollView", 600, 500, 0, 500);
		Assert.Equal(3, Page);
		Assert.Equal(-1920f, Content.x);
		Assert.Null(GameObject.Find("Stage/obj_yajirusi"));
		// Back toward page 0: a swipe to the right turns a page back.
		Pointer.Drag("ScrollView", 100, 500, 500, 500);
		Assert.Equal(2, Page);
		Assert.NotNull(GameObject.Find("Stage/obj_yajirusi"));
	}

	[Fact]
	public void TextureAnimationsRepeatAfterTheirDelayLoopForEverAndStop()
	{
		Boot();
		BaseUITexture star = BaseUIFactory.AddTexture("none", 0);
		star.SetAnimation("GUI/Sprites/Result/", new[] { "obj_star_01", "obj_star_02", "obj_star_03" }, 0.1f);
		star.PlayAnimation(2, 0.5f);
		List<string> shown = Shown(star, 0.45f);
		Assert.Empty(shown);
		shown = Shown(star, 2f);
		Assert.Equal(new[] { "obj_star_01", "obj_star_02", "obj_star_03", "obj_star_01", "obj_star_02", "obj_star_03" }, shown);

		// The loading screen's animation loops for ever until stopped.
		Tap("Home/btn_play_off");
		Frames(0.1f);
		BaseUITexture loading = GameObject.Find("Home/loading_01").GetComponent<BaseUITexture>();
		loading.PlayAnimation(-1);  // played again while it runs: one animation still
		shown = Shown(loading, 1.5f);
		// 0.1 s a frame over 1.5 s: three rounds and more, each frame after the one before.
		Assert.True(shown.Count >= 12, string.Join(",", shown));
		for (int i = 1; i < shown.Count; i++)
			Assert.Equal((shown[i - 1][9] - '0') % 4 + 1, shown[i][9] - '0');
		loading.StopAnimation();
		Assert.Empty(Shown(loading, 0.5f));
	}

	// The sprites the texture switches to over that time, one entry a change.
	private static List<string> Shown(BaseUITexture texture, float seconds)
	{
		Image image = texture.GetComponent<Image>();
		List<string> shown = new List<string>();
		Sprite last = image.sprite;
		for (int i = 0; i < Mathf.RoundToInt(seconds * 60); i++)
		{
			EngineLoop.RunFrame();
			if (image.sprite != last) shown.Add(image.sprite.name);
			last = image.sprite;
		}
		return shown;
	}

	[Fact]
	public void TheLevelMeterFillsFromTheBottomWithTheShareOfFallenBlocks()
	{
		Boot();
		OpenLevel(1);
		Image meter = GameObject.Find("Game/bg_mater").GetComponent<Image>();
		Assert.Equal(Image.FillMethod.Vertical, meter.fillMethod);
		Assert.Equal((int)Image.OriginVertical.Bottom, meter.fillOrigin);
		Assert.Equal(0f, meter.fillAmount);
		Pointer.Move("Block", new Vector3(0, -11, 10));
		Frames(0.3f);
		Assert.InRange(meter.fillAmount, 0.1f, 0.9f);
		Frames(3f);
		Assert.Equal(1f, meter.fillAmount);
	}

	// Starts the action on the element and runs it frame by frame for that long.
	private static void Run(BaseUIAction action, BaseUIElement element, float seconds)
	{
		action.startAction(element);
		Step(action, seconds);
	}

	private static void Step(BaseUIAction action, float seconds)
	{
		for (int i = 0; i < Mathf.RoundToInt(seconds * 60); i++) action.process(1 / 60f);
	}

	[Fact]
	public void MoveScaleAndFadeReachTheirTargetsAndEasesEndOnThem()
	{
		Boot();
		BaseUITexture piece = BaseUIFactory.AddTexture("Stage/obj_lock", 0);
		BaseUIMove move = BaseUIActionFactory.addMove(1, new Vector2(100, 50));
		Run(move, piece, 0.5f);
		Assert.Equal(50f, piece.GetPosition().x, 2);
		Assert.False(move.isDone());
		Step(move, 0.6f);
		Assert.Equal(new Vector2(100, 50), piece.GetPosition());
		Assert.True(move.isDone());

		Run(BaseUIActionFactory.addScale(0.5f, new Vector2(2, 3)), piece, 1);
		Assert.Equal(new Vector3(2, 3, 1), piece.transform.localScale);
		Run(BaseUIActionFactory.addFadeTo(0.5f, 0.2f), piece, 1);
		Assert.Equal(0.2f, piece.GetComponent<CanvasRenderer>().GetAlpha(), 4);

		// Exponential goes most of the way early; elastic overshoots; bounce touches the target
		// early and drops back; all end on it.
		BaseUIAction exp = BaseUIActionFactory.addEaseExponentOut(BaseUIActionFactory.addMove(1, new Vector2(0, 0)));
		Run(exp, piece, 0.3f);
		Assert.True(piece.GetPosition().x < 15);
		Step(exp, 0.8f);
		Assert.Equal(Vector2.zero, piece.GetPosition());

		BaseUIAction elastic = BaseUIActionFactory.addEaseElasticOut(BaseUIActionFactory.addMove(1, new Vector2(100, 0)));
		elastic.startAction(piece);
		float most = 0;
		for (int i = 0; i < 66; i++) { elastic.process(1 / 60f); most = Mathf.Max(most, piece.GetPosition().x); }
		Assert.True(most > 110);
		Assert.Equal(100f, piece.GetPosition().x);

		BaseUIAction bounce = BaseUIActionFactory.addEaseBounceOut(BaseUIActionFactory.addMove(1, new Vector2(0, 0)));
		Run(bounce, piece, 0.37f);
		Assert.True(piece.GetPosition().x < 2);
		Step(bounce, 0.18f);
		Assert.True(piece.GetPosition().x > 20);
		Step(bounce, 0.6f);
		Assert.Equal(0f, piece.GetPosition().x);
	}

	[Fact]
	public void ASequenceRunsItsChildrenInTurnAndASpawnTogether()
	{
		Boot();
		BaseUITexture piece = BaseUIFactory.AddTexture("Stage/obj_lock", 0);
		BaseUISequence sequence = BaseUIActionFactory.addSequence(new BaseUIAction[] {
			BaseUIActionFactory.addDelayTime(0.5f),
			BaseUIActionFactory.addMove(0.5f, new Vector2(100, 0)),
			BaseUIActionFactory.addMove(1, new Vector2(100, 100)) });
		Assert.Equal(2f, sequence.myTotalDuration);
		Run(sequence, piece, 0.4f);
		Assert.Equal(Vector2.zero, piece.GetPosition());
		Step(sequence, 0.65f);
		// The second move starts from where the first ended.
		Assert.Equal(100f, piece.GetPosition().x);
		Assert.InRange(piece.GetPosition().y, 1f, 20f);
		Step(sequence, 1.1f);
		Assert.Equal(new Vector2(100, 100), piece.GetPosition());
		Assert.True(sequence.isDone());

		BaseUISpawn spawn = BaseUIActionFactory.addSpawn(new BaseUIAction[] {
			BaseUIActionFactory.addScale(0.5f, new Vector2(2, 2)),
			BaseUIActionFactory.addFadeTo(1, 0) });
		Assert.Equal(1f, spawn.myTotalDuration);
		Run(spawn, piece, 0.55f);
		Assert.Equal(new Vector2(2, 2), piece.myScale);
		Assert.InRange(piece.getAlpha(), 0.4f, 0.5f);
		Step(spawn, 0.5f);
		Assert.Equal(0f, piece.getAlpha());
		Assert.True(spawn.isDone());
	}
}
