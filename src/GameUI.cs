/*
 * Builds and runs the in-game screen: a fill meter with a three-digit readout, a header with
 * pause, retry and hint buttons, and hidden overlay layers for pause, win, lose, score details,
 * the review prompt, the two hint dialogs and a per-level tutorial. Start creates everything once,
 * under a separate canvas and under _rootUI. Game code then drives it through SetProgress, ShowWin
 * and ShowLose. Button callbacks, bound by method name, toggle layers and move Core's state
 * between GAMING, PAUSE and RESUME. The _isPlayingSfxSp flag keeps the meter's looping sound
 * paused, resumed or stopped in step with those state changes, and DataManager counters decide
 * when the review prompt and the interstitial ads appear.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.Advertisements;

/// <summary>
/// _rootUI, init and process are not declared here, so they come from BaseUI.
/// </summary>
public class GameUI : BaseUI
{
	/// <summary>
	/// Each overlay is created hidden and shown with SetVisible. The number passed to AddNode
	/// differs per layer: 0 for the game header, 50 for pause and store, 100 for win, lose and
	/// tutorial, 101 for score details, and 200 for the review and hint dialogs.
	/// </summary>
	private BaseUINode _gameLayer;
	private BaseUINode _pauseLayer;
	private BaseUINode _winLayer;
	private BaseUINode _loseLayer;
	/// <summary>
	/// Reassigned on every AddMoreScoreLayer call, so it refers to the most recently built
	/// score-detail node.
	/// </summary>
	private BaseUINode _moreScoreLayer;
	private BaseUINode _reviewLayer;
	private BaseUINode _storeLayer;
	private BaseUINode _hintConfirmLayer;
	private BaseUINode _hintShareLayer;
	private BaseUINode _hintLayer;
	private BaseUINode _tutorialLayer;
	private BaseUINode _tutorialLayer2;

	/// <summary>
	/// Vertical fill bar that grows from the bottom. Only AnimateProgress updates its percentage.
	/// </summary>
	private BaseUIProgressBar _gamePercent;
	/// <summary>
	/// Target value passed to SetProgress. AnimateProgress climbs toward it after rounding it to an
	/// int.
	/// </summary>
	private float _progress;
	/// <summary>
	/// Value currently on screen. It rises frame by frame and is never reset after Start.
	/// </summary>
	private float _progressPercent;
	/// <summary>
	/// Three digit slots, left to right, at x -219, -73 and 73. A slot stays hidden until
	/// AnimateProgress writes a digit into it.
	/// </summary>
	private List<BaseUITexture> _progressList;
	private BaseUITexture _progressPercentTexture;
	/// <summary>
	/// Parallel to _progressNames, so a sprite is found by looking up the index of its name.
	/// </summary>
	private Sprite[] _progressTextures;
	private string[] _progressNames;

	private bool _hintWaitingShare;
	private bool _hintShotComplete;
	private int _hintStep;
	/// <summary>
	/// Text on the hint button, "×" followed by the count from Core. It is refreshed after every
	/// change to the hint count.
	/// </summary>
	private BaseUILabel _hintLabel;
	private BaseUITexture _hintTapSprite;
	private BaseUIButton _hint;
	private Sprite[] _hintTextures;

	/// <summary>
	/// Counts tutorial pages shown so far. TutorialCallback reads page "t" + (_tutorialStep + 1)
	/// and finishes once the count reaches _tutorialTotalStep.
	/// </summary>
	private int _tutorialStep;
	private int _tutorialTotalStep;
	private BaseUITexture _tutorialTapSprite;
	private BaseUIButton _tutorial;
	private Sprite[] _tutorialTextures;
	private string[] _tutorialNames;

	/// <summary>
	/// Header buttons, collected so they can be switched together through DisableButton and
	/// EnableButton.
	/// </summary>
	private List<BaseUIButton> _topMenuList;
	/// <summary>
	/// Result-screen buttons. ShowWin disables them while the review prompt is up, and the review
	/// callbacks enable them again.
	/// </summary>
	private List<BaseUIButton> _resultMenuList;

	private bool _checkReview;
	private bool _checkHint;
	/// <summary>
	/// True while AnimateProgress is running. The pause, hint and navigation callbacks check it
	/// before touching the meter sound, so they only pause, resume or stop it when it is active.
	/// </summary>
	private bool _isPlayingSfxSp;

	void Awake()
	{
		// init runs in Awake, so whatever it prepares (such as _rootUI) exists before Start builds
		// the layers.
		init();
	}
	
	void Start()
	{
		// Stops any meter sound still playing from a previous scene before this screen starts its
		// own.
		AudioManager.Instance.StopSfxSp();

		_progress = 0;
		_progressPercent = 0;
		_progressList = new List<BaseUITexture>();
		_hintWaitingShare = false;
		_hintShotComplete = false;
		_hintStep = 0;
		_tutorialStep = 0;
		// Ten tutorial pages, looked up as sprites t1 to t10.
		_tutorialTotalStep = 10;
		_topMenuList = new List<BaseUIButton>();
		_resultMenuList = new List<BaseUIButton>();
		_checkHint = false;

		//-- init canvas
		BaseUICanvas canvas = BaseUIFactory.AddCanvas();
		// The meter canvas is parented to the parent of this object's root, outside the _rootUI
		// tree, and renders in screen-space-camera mode on the main camera.
		canvas.gameObject.transform.SetParent(transform.root.parent);
		canvas.SetRenderMode (RenderMode.ScreenSpaceCamera, Camera.main, 500.0f);

		//-- init back ground
		BaseUITexture texBG = BaseUIFactory.AddTexture("Home/bg_home", 0);
		// HEIGHT / SYS_TEXTURE_BASE_HEIGHT fits art drawn for the base height to the current
		// screen height. The same ratio is used on both axes so the image keeps its aspect.
		texBG.SetScale(BaseUIFactory.HEIGHT / ConstantRes.SYS_TEXTURE_BASE_HEIGHT, BaseUIFactory.HEIGHT / ConstantRes.SYS_TEXTURE_BASE_HEIGHT);
		canvas.addChild(texBG);

		_gamePercent = BaseUIFactory.AddProgressBar("Game/bg_mater", 1);
		_gamePercent.SetType(Image.FillMethod.Vertical);
		_gamePercent.SetOrigin(Image.OriginVertical.Bottom);
		_gamePercent.SetScale(BaseUIFactory.HEIGHT / ConstantRes.SYS_TEXTURE_BASE_HEIGHT, BaseUIFactory.HEIGHT / ConstantRes.SYS_TEXTURE_BASE_HEIGHT);
		canvas.addChild(_gamePercent);

		// All slices of the digit sheet are loaded, and their names are cached so a digit d can be
		// found as "tx_mater_number_d".
		_progressTextures = Resources.LoadAll<Sprite>("GUI/Sprites/Game/tx_mater_number");
		_progressNames = new string[_progressTextures.Length];
		for (int i=0; i<_progressNames.Length; ++i) {
			_progressNames[i] = _progressTextures[i].name;
		}

		// Three slots give a readout of up to three digits. They stay hidden until the first
		// animation frame fills them.
		for(int i=0; i<3; ++i) {
			BaseUITexture text = BaseUIFactory.AddTexture("Game/tx_mater_number", 2);
			text.SetVisible(false);
			canvas.addChild(text);
			_progressList.Add(text);
		}
		_progressPercentTexture = BaseUIFactory.AddTexture("Game/tx_mater_number", 2);
		// If no sprite has this name, IndexOf returns -1 and the array access throws.
		_progressPercentTexture.SetTexture(_progressTextures[System.Array.IndexOf(_progressNames, "tx_mater_number_10")]);
		_progressPercentTexture.SetVisible(false);
		canvas.addChild(_progressPercentTexture);

		// The digits and this sprite get z -2 and the bar gets -1, so the readout sits in front of
		// the bar. The slots are spaced 146 apart: i = 0, 1, 2 gives x -219, -73, 73.
		_progressPercentTexture.SetPosition3D(new Vector3(0,0, -2f));
		_progressPercentTexture.SetPosition(219, 0);
		_gamePercent.SetPosition3D(new Vector3(0, 0, -1f));
		for(int i=0; i<_progressList.Count; ++i) {
			_progressList[i].SetPosition3D(new Vector3(0,0, -2f));
			_progressList[i].SetPosition(-219 + 146 * i, 0);
		}
		// The meter canvas is set not to take touches.
		canvas.SetTouch(false);

		//ここを足していただくとヒント解答ゲームになります
		BaseUITexture texHintPicture = BaseUIFactory.AddTexture("Hint/obj_hint", 1);
		texHintPicture.SetAnchorPoint(0.5f, 1.0f);
		if (ConstantRes.HINT_MODE) {
			canvas.addChild(texHintPicture);
		}
		texHintPicture.SetPosition3D(new Vector3(0,0, -2.0f));
		texHintPicture.SetPosition(0, (BaseUIFactory.HEIGHT/2)-110);

		_gameLayer = BaseUIFactory.AddNode(0);
		// The header layer aligns to the top centre, so children at y 0 with anchor y 1 hang from
		// the top edge.
		_gameLayer.SetAlignPoint(0.5f, 1.0f);
		BaseUITexture texPanel = BaseUIFactory.AddTexture("Game/obj_game_header", 1);
		texPanel.SetAnchorPoint(0.5f, 1.0f);
		texPanel.SetPosition(0, 0);
		_gameLayer.addChild(texPanel);

		BaseUIButton menu = BaseUIFactory.AddButton("Game/btn_pause_off", "Game/btn_pause_on", 2, this, "PauseBtnCallback");
		menu.SetAnchorPoint(0.0f, 1.0f);
		menu.SetPosition(-320, 0);
		_gameLayer.addChild(menu);

		BaseUIButton retry = BaseUIFactory.AddButton("Game/btn_icon_retry_off", "Game/btn_icon_retry_on", 2, this, "RetryBtnCallback");
		retry.SetAnchorPoint(0.0f, 1.0f);
		// The retry button is placed right after the pause button: its x is the pause button's x
		// plus the pause button's width.
		retry.SetPosition(menu.GetPosition().x + menu.GetContentSize().width, 0);
		_gameLayer.addChild(retry);

		// The game level is zero-based and is shown plus one, with two digits. Level 0 becomes
		// "STAGE  01".
		BaseUILabel stageLabel = BaseUIFactory.AddLabel("STAGE  " + (Core.Instance.GetGameLevel() + 1).ToString("D2"), "Arial", 2, FontStyle.Normal, 28, 1, false);
		stageLabel.SetPosition(0, -45);
		stageLabel.SetTextFieldSize(200, 50);
		stageLabel.SetFontSize(32);
		stageLabel.SetTextColor(Color.white);
		_gameLayer.addChild(stageLabel);

		BaseUIButton hint = BaseUIFactory.AddButton("Game/btn_hint_off", "Game/btn_hint_on", 3, this, "HintBtnCallback");
		hint.SetAnchorPoint(1.0f, 1.0f);
		hint.SetPosition(320, 0);
		// The label starts with the current hint count. It is anchored left and shifted half a
		// button width left, minus 6, and half a height down, relative to the button.
		hint.SetLabel("×" + Core.Instance.GetHint(), Resources.Load<Font>("GUI/Fonts/Arial"), 2, FontStyle.Normal, 28, 1, false);
		_hintLabel = hint.GetLabel();
		_hintLabel.SetAnchorPoint(0.0f, 0.5f);
		_hintLabel.SetTextAlignment(TextAnchor.MiddleLeft);
		_hintLabel.SetPosition(-(hint.GetContentSize().width/2)-6, -(hint.GetContentSize().height/2));
		_hintLabel.SetTextFieldSize(60, 40);
		_hintLabel.SetFontSize(24);
		_hintLabel.SetTextColor(Color.white);
		_gameLayer.addChild(hint);

		_rootUI.addChild(_gameLayer);

		_topMenuList.Add(menu);
		_topMenuList.Add(retry);
		_topMenuList.Add(hint);

		// Layers are added to _rootUI in this order. The tutorial is built last because it may
		// pause the game and show its first page right away.
		CreatePauseLayer();
		CreateWinLayer();
		CreateLoseLayer();
		CreateReviewLayer();

		CreateHintLayer();
		CreateTutorialLayer();

		/* バナーの表示 */
		AdsManager.Instance.ShowBanner();

		//-- V4VC
		AdColony.OnV4VCResult = OnV4VCResult;
	}
	
	void OnEnable() {
		// In hint mode the background music is stopped; otherwise the game track starts with its
		// flag set to true.
		if (ConstantRes.HINT_MODE == true) {
			AudioManager.Instance.StopBgm();
		} else {
			AudioManager.Instance.PlayBgm(ConstantRes.SOUND_BGM_GAME, true);
		}
	}

	void CreatePauseLayer()
	{
		// Pause overlay: a dimmed backdrop, a header frame, and retry, home and stage-list
		// buttons.
		_pauseLayer = BaseUIFactory.AddNode(50);
		_pauseLayer.SetAlignPoint(0.5f, 0.0f);

		// back ground
		BaseUITexture bgBlack = BaseUIFactory.AddTexture("Tutorial/bg_black_50", 0);
		bgBlack.SetAnchorPoint (0.5f, 0f);
		bgBlack.SetPosition(0, 0);
		bgBlack.SetScale(BaseUIFactory.HEIGHT / ConstantRes.SYS_TEXTURE_BASE_HEIGHT, BaseUIFactory.HEIGHT / ConstantRes.SYS_TEXTURE_BASE_HEIGHT);
		// The backdrop blocks touches, so while paused the game beneath cannot be tapped.
		bgBlack.SetBlockTouch(true);
		_pauseLayer.addChild(bgBlack);

		BaseUITexture texFrame = BaseUIFactory.AddTexture("Game/obj_game_header_pause", 1);
		texFrame.SetAnchorPoint(1.0f, 1.0f);
		texFrame.SetPosition(-244, BaseUIFactory.HEIGHT);
		_pauseLayer.addChild(texFrame);

		// Vertical centre for the dialog content. It is the middle of the space below the header
		// frame, raised by 50. For example, with HEIGHT 1136 and a frame 136 high this gives 550,
		// and the buttons sit at 610 and 485.
		float centerY = (BaseUIFactory.HEIGHT-texFrame.GetContentSize().height)/2 +50;

		// The close button reuses PauseBtnCallback, which toggles PAUSE back to RESUME.
		BaseUIButton btnClose = BaseUIFactory.AddButton("Game/btn_close_off", "Game/btn_close_on", 2, this, "PauseBtnCallback");
		btnClose.SetAnchorPoint(0.0f, 1.0f);
		btnClose.SetPosition(-320, BaseUIFactory.HEIGHT);
		_pauseLayer.addChild(btnClose);

		//ポーズタイトル
		BaseUITexture texPause = BaseUIFactory.AddTexture("Game/tx_pause", 1);
		texPause.SetPosition(0, centerY+165);
		_pauseLayer.addChild(texPause);

		BaseUIButton btnRetry = BaseUIFactory.AddButton("Result/btn_icon_result_retry_off", "Result/btn_icon_result_retry_on", 1, this, "RetryBtnCallback");
		btnRetry.SetPosition(0, centerY+60);
		_pauseLayer.addChild(btnRetry);

		BaseUIButton btnHome = BaseUIFactory.AddButton("Result/btn_icon_result_home_off", "Result/btn_icon_result_home_on", 1, this, "HomeBtnCallback");
		btnHome.SetPosition(-80,centerY-65);
		_pauseLayer.addChild(btnHome);

		BaseUIButton btnStage = BaseUIFactory.AddButton("Result/btn_icon_result_stagelist_off", "Result/btn_icon_result_stagelist_on", 1, this, "StageBtnCallback");
		btnStage.SetPosition(80,centerY-65);
		_pauseLayer.addChild(btnStage);

		_pauseLayer.SetVisible(false);
		_rootUI.addChild(_pauseLayer);
	}

	void CreateWinLayer()
	{
		// Win screen: an opaque background, the navigation buttons, a next-stage button and a
		// share button, plus three empty star holes that ShowWin fills later.
		_winLayer = BaseUIFactory.AddNode(100);
		_winLayer.SetAlignPoint(0.5f, 0.0f);

		BaseUITexture cl_texBG = BaseUIFactory.AddTexture("Home/bg_home", 0);
		cl_texBG.SetAnchorPoint(0.5f, 0.0f);
		cl_texBG.SetPosition(0, 0);
		cl_texBG.SetScale(BaseUIFactory.HEIGHT / ConstantRes.SYS_TEXTURE_BASE_HEIGHT, BaseUIFactory.HEIGHT / ConstantRes.SYS_TEXTURE_BASE_HEIGHT);
		cl_texBG.SetBlockTouch(true);
		_winLayer.addChild(cl_texBG);

		BaseUIButton btnHome = BaseUIFactory.AddButton("Result/btn_icon_result_home_off", "Result/btn_icon_result_home_on", 2, this, "HomeBtnCallback");
		_winLayer.addChild(btnHome);

		BaseUIButton btnRetry = BaseUIFactory.AddButton("Result/btn_icon_result_retry_off", "Result/btn_icon_result_retry_on", 2, this, "RetryBtnCallback");
		_winLayer.addChild(btnRetry);

		BaseUIButton btnStage = BaseUIFactory.AddButton("Result/btn_icon_result_stagelist_off", "Result/btn_icon_result_stagelist_on", 2, this, "StageBtnCallback");
		_winLayer.addChild(btnStage);

		BaseUIButton btnNext = BaseUIFactory.AddButton("Result/btn_tx_nextstage_off", "Result/btn_tx_nextstage_on", 2, this, "NextBtnCallback");
		// The next-stage button is attached only when another level exists. For example, with
		// GAME_MAX_LEVEL 5, level index 3 gives 4 < 5 and the button is attached; index 4 gives 5
		// < 5 and it is not. The button is still created, positioned and added to _resultMenuList
		// either way.
		if (Core.Instance.GetGameLevel()+1 < ConstantRes.GAME_MAX_LEVEL) {
			_winLayer.addChild(btnNext);
		}

		BaseUIButton btnShare = BaseUIFactory.AddButton("Result/btn_twitter", "Result/btn_twitter", 2, this, "ShareBtnCallback");
		_winLayer.addChild(btnShare);

		//ボタン配置を変えてみました
		btnHome.SetPosition(0, 565);
		btnRetry.SetPosition(-190, 565);
		btnStage.SetPosition(190, 565);
		btnNext.SetPosition(-40, 770);

		//ツイートボタン
		btnShare.SetPosition(125, 770);

		_resultMenuList.Add(btnHome);
		_resultMenuList.Add(btnRetry);
		_resultMenuList.Add(btnStage);
		_resultMenuList.Add(btnNext);
		_resultMenuList.Add(btnShare);

		// allocate star indicator layer
		for(int i=0; i<3; ++i) {
		BaseUITexture star_off = BaseUIFactory.AddTexture("Result/obj_star_hole", 2);
			star_off.SetPosition(-110 + (i*110), 890);
			_winLayer.addChild(star_off);
		}

		_winLayer.SetVisible(false);
		_rootUI.addChild(_winLayer);
	}

	void CreateLoseLayer()
	{
		// lose layer
		_loseLayer = BaseUIFactory.AddNode(100);
		_loseLayer.SetAlignPoint(0.5f, 0.0f);

		BaseUITexture texBG = BaseUIFactory.AddTexture("Home/bg_home", 0);
		texBG.SetAnchorPoint(0.5f, 0.0f);
		texBG.SetPosition(0, 0);
		texBG.SetScale(BaseUIFactory.HEIGHT / ConstantRes.SYS_TEXTURE_BASE_HEIGHT, BaseUIFactory.HEIGHT / ConstantRes.SYS_TEXTURE_BASE_HEIGHT);
		texBG.SetBlockTouch(true);
		_loseLayer.addChild(texBG);

		// menu buttons
		BaseUIButton btnHome = BaseUIFactory.AddButton("Result/btn_icon_result_home_off", "Result/btn_icon_result_home_on", 2, this, "HomeBtnCallback");
		_loseLayer.addChild(btnHome);

		BaseUIButton btnMoreapp = BaseUIFactory.AddButton("Result/btn_icon_result_moreapps_off", "Result/btn_icon_result_moreapps_on", 2, this, "MoreappBtnCallback");
		_loseLayer.addChild(btnMoreapp);

		BaseUIButton btnStage = BaseUIFactory.AddButton("Result/btn_icon_result_stagelist_off", "Result/btn_icon_result_stagelist_on", 2, this, "StageBtnCallback");
		_loseLayer.addChild(btnStage);

		BaseUIButton btnRetry = BaseUIFactory.AddButton("Result/btn_tx_retry_off", "Result/btn_tx_retry_on", 2, this, "RetryBtnCallback");
		_loseLayer.addChild(btnRetry);

		btnHome.SetPosition(0, 565);
		btnMoreapp.SetPosition(-190, 565);
		btnStage.SetPosition(190, 565);
		btnRetry.SetPosition(0, 770);

		// star indicator
		for(int i=0; i<3; ++i) {
			BaseUITexture star_off = BaseUIFactory.AddTexture("Result/obj_star_hole", 2);
			star_off.SetPosition(-110 + (i*110), 890);
			_loseLayer.addChild(star_off);
		}

		_loseLayer.SetVisible(false);
		_rootUI.addChild(_loseLayer);
	}

	public void ShowWin(int pStar, int pTotalScore, int pLevelScore, int pTimeScore, int pBallScore)
	{
		// Hides the banner before the result screen covers the game.
		AdsManager.Instance.HideBanner();

		_winLayer.SetVisible(true);

		// Counts wins across sessions. The review prompt appears on level index 2 or on every
		// tenth counted win, but only while KEY_REVIEW is still true.
		int reviewClear = DataManager.Load(ConstantRes.KEY_CLEAR_REVIEW, 0);
		++reviewClear;

		// Example: a stored count of 9 becomes 10, so the prompt shows and the count resets to 0.
		// On level 2 with a stored count of 4, the prompt shows and 5 is saved. In every other
		// case, ShowAds runs at once.
		if ((Core.Instance.GetGameLevel() == 2 || reviewClear >= 10) && DataManager.Load(ConstantRes.KEY_REVIEW, true)) {
			if (reviewClear >= 10) {
				reviewClear = 0;
			}

			// The result buttons are disabled while the review prompt is up. The ads that would
			// have shown here are shown when the prompt is dismissed, in ReviewCloseBtnCallback or
			// ReviewBtnCallback.
			DisableButton(_resultMenuList, null);
			_reviewLayer.SetVisible(true);
		} else {
			ShowAds();
		}

		DataManager.Save(ConstantRes.KEY_CLEAR_REVIEW, reviewClear);

		//-- more score
		AddMoreScoreLayer(_winLayer, pTotalScore, pLevelScore, pTimeScore, pBallScore);

		//-- Clear Text
		BaseUITexture titleTexture = BaseUIFactory.AddTexture("none", 2);
		titleTexture.SetPosition(0, 1045);
		string[] titleName = {"tx_clear_01", "tx_clear_02"};
		titleTexture.SetAnimation("GUI/Sprites/Result/", titleName, 0.1f);
		titleTexture.PlayAnimation(1, 0.0f);
		_winLayer.addChild(titleTexture);
		//-- stars
		for(int i=0; i<pStar; ++i) {
			BaseUITexture star_on = BaseUIFactory.AddTexture("none", 2);
			star_on.SetPosition(-110 + (i*110), 890);
			string[] star_on_anim = {"obj_star_01", "obj_star_02", "obj_star_03"};
			star_on.SetAnimation("GUI/Sprites/Result/", star_on_anim, 0.1f);
			star_on.PlayAnimation(1, 0.3f * i);
			AudioManager.Instance.PlaySfx(ConstantRes.SOUND_SFX_STAR, 0.3f * i);
			_winLayer.addChild(star_on);
		}
	}
	
	public void ShowLose(int pTotalScore, int pLevelScore, int pTimeScore, int pBallScore)
	{
		AdsManager.Instance.HideBanner();

		_loseLayer.SetVisible(true);

		// Unlike a win, a loss never shows the review prompt, so ads show straight away.
		ShowAds();

		//-- more score
		AddMoreScoreLayer(_loseLayer, pTotalScore, pLevelScore, pTimeScore, pBallScore);

		//-- Clear Text
		BaseUITexture titleTexture = BaseUIFactory.AddTexture("none", 2);
		titleTexture.SetPosition(0, 1045);
		string[] titleName = {"tx_failed_01", "tx_failed_02", "tx_failed_03"};
		titleTexture.SetAnimation("GUI/Sprites/Result/", titleName, 0.1f);
		titleTexture.PlayAnimation(1, 0.0f);
		_loseLayer.addChild(titleTexture);

	}
	
	/// <summary>
	/// Adds a "Total Score" button to pLayer and a hidden detail panel, which MoreScoreBtnCallback
	/// toggles.
	/// </summary>
	private void AddMoreScoreLayer(BaseUINode pLayer, int pTotalScore, int pLevelScore, int pTimeScore, int pBallScore) {
		BaseUIButton moreScore = BaseUIFactory.AddButton("Result/btn_score_off", "Result/btn_score_on", 3, this, "MoreScoreBtnCallback");
		// The button is anchored at its right edge and placed at x 305, so it hangs in from the
		// right side of the screen.
		moreScore.SetAnchorPoint(1,0.5f);
		moreScore.SetLabel("Total Score " + pTotalScore, Resources.Load<Font>("GUI/Fonts/Arial"), 2, FontStyle.Normal, 28, 1, false);
		BaseUILabel moreScoreLabel = moreScore.GetLabel();
		moreScoreLabel.SetAnchorPoint(1, 0.5f);
		// The label sizes itself to its text and is right-aligned 30 units inside the button's
		// right edge, so longer scores grow to the left.
		moreScoreLabel.SetTextFieldSizeFitter(ContentSizeFitter.FitMode.PreferredSize, ContentSizeFitter.FitMode.PreferredSize);
		moreScoreLabel.SetPosition(-30, 0);
		moreScoreLabel.SetFontSize(24);
		moreScoreLabel.SetTextColor (Color.white);
		moreScoreLabel.SetTextAlignment (TextAnchor.MiddleRight);
		pLayer.addChild(moreScore);
		
		_moreScoreLayer = BaseUIFactory.AddNode(101);
		_moreScoreLayer.SetAlignPoint(0.5f, 0.0f);
		
		// more score
		BaseUIButton moreScoreBg = BaseUIFactory.AddButton("Result/bg_score", "Result/bg_score", 0, this, "MoreScoreBtnCallback");
		_moreScoreLayer.addChild(moreScoreBg);
		
		BaseUILabel stageLabel = BaseUIFactory.AddLabel("Stage " + (Core.Instance.GetGameLevel() + 1).ToString("D2"), "Arial", 2, FontStyle.Normal, 28, 1, false);
		stageLabel.SetTextFieldSize(200, 50);
		stageLabel.SetFontSize(24);
		stageLabel.SetTextColor(Color.white);
		_moreScoreLayer.addChild(stageLabel);
		
		BaseUILabel levelScoreLabel = BaseUIFactory.AddLabel("Level Score", "Arial", 2, FontStyle.Normal, 28, 1, false);
		levelScoreLabel.SetAnchorPoint(0, 0.5f);
		levelScoreLabel.SetTextAlignment (TextAnchor.MiddleLeft);
		levelScoreLabel.SetTextFieldSize(200, 50);
		levelScoreLabel.SetFontSize(22);
		levelScoreLabel.SetTextColor(Color.white);
		_moreScoreLayer.addChild(levelScoreLabel);
		
		BaseUILabel levelScoreTextLabel = BaseUIFactory.AddLabel(pLevelScore.ToString(), "Arial", 2, FontStyle.Normal, 28, 1, false);
		levelScoreTextLabel.SetAnchorPoint(1, 0.5f);
		levelScoreTextLabel.SetTextAlignment (TextAnchor.MiddleRight);
		levelScoreTextLabel.SetTextFieldSize(200, 50);
		levelScoreTextLabel.SetFontSize(22);
		levelScoreTextLabel.SetTextColor(Color.white);
		_moreScoreLayer.addChild(levelScoreTextLabel);
		
		BaseUILabel timeScoreLabel = BaseUIFactory.AddLabel("Time Bonus", "Arial", 2, FontStyle.Normal, 28, 1, false);
		timeScoreLabel.SetAnchorPoint(0, 0.5f);
		timeScoreLabel.SetTextAlignment (TextAnchor.MiddleLeft);
		timeScoreLabel.SetTextFieldSize(200, 50);
		timeScoreLabel.SetFontSize(22);
		timeScoreLabel.SetTextColor(Color.white);
		_moreScoreLayer.addChild(timeScoreLabel);
		
		BaseUILabel timeScoreTextLabel = BaseUIFactory.AddLabel(pTimeScore.ToString(), "Arial", 2, FontStyle.Normal, 28, 1, false);
		timeScoreTextLabel.SetAnchorPoint(1, 0.5f);
		timeScoreTextLabel.SetTextAlignment (TextAnchor.MiddleRight);
		timeScoreTextLabel.SetTextFieldSize(200, 50);
		timeScoreTextLabel.SetFontSize(22);
		timeScoreTextLabel.SetTextColor(Color.white);
		_moreScoreLayer.addChild(timeScoreTextLabel);
		
		BaseUILabel ballScoreLabel = BaseUIFactory.AddLabel("Bomb Left", "Arial", 2, FontStyle.Normal, 28, 1, false);
		ballScoreLabel.SetAnchorPoint(0, 0.5f);
		ballScoreLabel.SetTextAlignment (TextAnchor.MiddleLeft);
		ballScoreLabel.SetTextFieldSize(200, 50);
		ballScoreLabel.SetFontSize(22);
		ballScoreLabel.SetTextColor(Color.white);
		_moreScoreLayer.addChild(ballScoreLabel);
		
		BaseUILabel ballScoreTextLabel = BaseUIFactory.AddLabel(pBallScore.ToString(), "Arial", 2, FontStyle.Normal, 28, 1, false);
		ballScoreTextLabel.SetAnchorPoint(1, 0.5f);
		ballScoreTextLabel.SetTextAlignment (TextAnchor.MiddleRight);
		ballScoreTextLabel.SetTextFieldSize(200, 50);
		ballScoreTextLabel.SetFontSize(22);
		ballScoreTextLabel.SetTextColor(Color.white);
		_moreScoreLayer.addChild(ballScoreTextLabel);
		
		BaseUILabel totalScoreLabel = BaseUIFactory.AddLabel("Total Score", "Arial", 2, FontStyle.Normal, 28, 1, false);
		totalScoreLabel.SetAnchorPoint(0, 0.5f);
		totalScoreLabel.SetTextAlignment (TextAnchor.MiddleLeft);
		totalScoreLabel.SetTextFieldSize(200, 50);
		totalScoreLabel.SetFontSize(26);
		totalScoreLabel.SetTextColor(Color.white);
		_moreScoreLayer.addChild(totalScoreLabel);
		
		BaseUILabel totalScoreTextLabel = BaseUIFactory.AddLabel(pTotalScore.ToString(), "Arial", 2, FontStyle.Normal, 28, 1, false);
		totalScoreTextLabel.SetAnchorPoint(1, 0.5f);
		totalScoreTextLabel.SetTextAlignment (TextAnchor.MiddleRight);
		totalScoreTextLabel.SetTextFieldSize(200, 50);
		totalScoreTextLabel.SetFontSize(26);
		totalScoreTextLabel.SetTextColor(Color.white);
		_moreScoreLayer.addChild(totalScoreTextLabel);
		
		// Captions are left-anchored at x -110 and values right-anchored at x 110, which lines
		// them up in two columns. Rows are 30 apart (935, 905, 875), and the total row sits lower,
		// at 825, set apart.
		moreScore.SetPosition(305, 985);
		moreScoreBg.SetPosition(0, 900);
		stageLabel.SetPosition(0, 975);
		levelScoreLabel.SetPosition(-110, 935);
		levelScoreTextLabel.SetPosition(110, 935);
		timeScoreLabel.SetPosition(-110, 905);
		timeScoreTextLabel.SetPosition(110, 905);
		ballScoreLabel.SetPosition(-110, 875);
		ballScoreTextLabel.SetPosition(110, 875);
		totalScoreLabel.SetPosition(-110, 825);
		totalScoreTextLabel.SetPosition(110, 825);
		
		_moreScoreLayer.SetVisible(false);
		// The panel is attached to the same result layer as its button, so both appear and
		// disappear with that layer.
		pLayer.addChild(_moreScoreLayer);
	}
	
	void CreateReviewLayer()
	{
		// Review prompt: a dimmed, touch-blocking backdrop, a frame at mid-screen, a close button
		// at frame + (215, 190) and a rate button 30 below the centre.
		_reviewLayer = BaseUIFactory.AddNode(200);
		_reviewLayer.SetAlignPoint(0.5f, 0.0f);

		BaseUITexture bgBlack = BaseUIFactory.AddTexture("Tutorial/bg_black_50", 0);
		bgBlack.SetAnchorPoint (0.5f, 0f);
		bgBlack.SetPosition(0, 0);
		bgBlack.SetScale(BaseUIFactory.HEIGHT / ConstantRes.SYS_TEXTURE_BASE_HEIGHT, BaseUIFactory.HEIGHT / ConstantRes.SYS_TEXTURE_BASE_HEIGHT);
		bgBlack.SetBlockTouch(true);
		_reviewLayer.addChild(bgBlack);

		BaseUITexture texFrame = BaseUIFactory.AddTexture("Review/obj_evaluate_frame", 1);
		texFrame.SetPosition(0, BaseUIFactory.HEIGHT / 2);
		_reviewLayer.addChild(texFrame);

		BaseUIButton btn_close = BaseUIFactory.AddButton("Review/btn_close", "Review/btn_close", 2, this, "ReviewCloseBtnCallback");
		btn_close.SetPosition (texFrame.GetPosition ().x + 215, texFrame.GetPosition().y + 190);
		_reviewLayer.addChild (btn_close);

		BaseUIButton review = BaseUIFactory.AddButton("Review/btn_evaluate_off", "Review/btn_evaluate_on", 2, this, "ReviewBtnCallback");
		review.SetPosition(texFrame.GetPosition().x, texFrame.GetPosition().y - 30);
		_reviewLayer.addChild(review);

		// The three message labels are added only when AdsManager reports dialog ads. They share
		// one line, 150 below the frame centre, starting at x offsets -182, -22 and 90.
		if (AdsManager.Instance.GetDialogAds () == true) 
		{
			BaseUILabel message_01 = BaseUIFactory.AddLabel("評価してくれたら", "Arial", 2, FontStyle.Normal, 28, 1, false);
			message_01.SetAnchorPoint (0, 0.5f);
			message_01.SetTextAlignment (TextAnchor.MiddleLeft);
			message_01.SetTextFieldSize(200, 50);
			message_01.SetFontSize(20);
			message_01.SetTextColor(Color.white);
			message_01.SetPosition(texFrame.GetPosition() + new Vector2(-182,-150));
			_reviewLayer.addChild(message_01);

			BaseUILabel message_02 = BaseUIFactory.AddLabel("ヒントを3つ", "Arial", 2, FontStyle.Normal, 28, 1, false);
			message_02.SetAnchorPoint (0, 0.5f);
			message_02.SetTextAlignment (TextAnchor.MiddleLeft);
			message_02.SetTextFieldSize(200, 50);
			message_02.SetFontSize(20);
			message_02.SetTextColor(Color.yellow);
			message_02.SetPosition(texFrame.GetPosition() + new Vector2(-22,-150));
			_reviewLayer.addChild(message_02);

			BaseUILabel message_03 = BaseUIFactory.AddLabel("追加しよう", "Arial", 2, FontStyle.Normal, 28, 1, false);
			message_03.SetAnchorPoint (0, 0.5f);
			message_03.SetTextAlignment (TextAnchor.MiddleLeft);
			message_03.SetTextFieldSize(200, 50);
			message_03.SetFontSize(20);
			message_03.SetTextColor(Color.white);
			message_03.SetPosition(texFrame.GetPosition() + new Vector2(90,-150));
			_reviewLayer.addChild(message_03);
		}

		_reviewLayer.SetVisible(false);
		_rootUI.addChild(_reviewLayer);
	}

	void CreateStoreLayer()
	{
		// Store overlay, laid out like the pause overlay but with the header frame anchored at its
		// top-left corner at x 239 and the close button anchored top-right at x 320.
		_storeLayer = BaseUIFactory.AddNode(50);
		_storeLayer.SetAlignPoint(0.5f, 0.0f);

		// back ground
		BaseUITexture bgBlack = BaseUIFactory.AddTexture("Tutorial/bg_black_50", 0);
		bgBlack.SetAnchorPoint (0.5f, 0f);
		bgBlack.SetPosition(0, 0);
		bgBlack.SetScale(BaseUIFactory.HEIGHT / ConstantRes.SYS_TEXTURE_BASE_HEIGHT, BaseUIFactory.HEIGHT / ConstantRes.SYS_TEXTURE_BASE_HEIGHT);
		bgBlack.SetBlockTouch(true);
		_storeLayer.addChild(bgBlack);

		BaseUITexture texFrame = BaseUIFactory.AddTexture("Game/obj_game_header_store", 1);
		texFrame.SetAnchorPoint(0.0f, 1.0f);
		texFrame.SetPosition(239, BaseUIFactory.HEIGHT);
		_storeLayer.addChild(texFrame);

		BaseUIButton btnClose = BaseUIFactory.AddButton("Game/btn_close_off", "Game/btn_close_on", 2, this, "StoreBtnCallback");
		btnClose.SetAnchorPoint(1.0f, 1.0f);
		btnClose.SetPosition(320, BaseUIFactory.HEIGHT);
		_storeLayer.addChild(btnClose);

		// Uses the same centring rule as the pause overlay: the middle of the space below the
		// header frame, plus 50.
		float centerY = ((BaseUIFactory.HEIGHT-texFrame.GetContentSize().height)/2) + 50;

		BaseUITexture texStore = BaseUIFactory.AddTexture("Store/tx_store", 1);
		texStore.SetPosition(0, centerY + 165);
		_storeLayer.addChild(texStore);

		BaseUIButton btnNormalItem = BaseUIFactory.AddButton("Store/sample_item_01", "Store/sample_item_01", 1, this, "StoreNormalCallback");
		btnNormalItem.SetPosition(0, centerY);
		_storeLayer.addChild(btnNormalItem);

		BaseUITexture texBuyItem = BaseUIFactory.AddTexture("Store/tx_buy_item", 1);
		texBuyItem.SetPosition(0, centerY-160);
		_storeLayer.addChild(texBuyItem);

		_storeLayer.SetVisible(false);
		_rootUI.addChild(_storeLayer);
	}

	void CreateHintLayer()
	{
		// Two dialogs share one layout. The confirm dialog is used when at least one hint is left;
		// Yes spends a hint through HintCallback. The movie dialog is used when none are left; Yes
		// asks for a rewarded video through HintShareCallback.
		_hintConfirmLayer = BaseUIFactory.AddNode(200);
		_hintConfirmLayer.SetAlignPoint(0.5f, 0.0f);

		BaseUITexture bgBlack = BaseUIFactory.AddTexture("Tutorial/bg_black_50", 0);
		bgBlack.SetAnchorPoint (0.5f, 0f);
		bgBlack.SetPosition(0, 0);
		bgBlack.SetScale(BaseUIFactory.HEIGHT / ConstantRes.SYS_TEXTURE_BASE_HEIGHT, BaseUIFactory.HEIGHT / ConstantRes.SYS_TEXTURE_BASE_HEIGHT);
		bgBlack.SetBlockTouch(true);
		_hintConfirmLayer.addChild(bgBlack);

		BaseUITexture texFrame = BaseUIFactory.AddTexture("Hint/obj_hint_frame", 1);
		texFrame.SetPosition(0, BaseUIFactory.HEIGHT / 2);
		_hintConfirmLayer.addChild(texFrame);

		BaseUITexture texHint = BaseUIFactory.AddTexture("Hint/tx_hint_use", 2);
		texHint.SetPosition(texFrame.GetPosition().x, texFrame.GetPosition().y+30);
		_hintConfirmLayer.addChild(texHint);

		BaseUIButton btnYes = BaseUIFactory.AddButton("Hint/btn_hint_use_yes", "Hint/btn_hint_use_yes", 2, this, "HintCallback");
		btnYes.SetPosition(texFrame.GetPosition().x-75, texFrame.GetPosition().y-95);
		_hintConfirmLayer.addChild(btnYes);

		// Both No buttons call HintBtnCallback, which sees the dialog is visible and closes it,
		// resuming the game.
		BaseUIButton btnNo = BaseUIFactory.AddButton("Hint/btn_hint_use_no", "Hint/btn_hint_use_no", 2, this, "HintBtnCallback");
		btnNo.SetPosition(texFrame.GetPosition().x+75, texFrame.GetPosition().y-95);
		_hintConfirmLayer.addChild(btnNo);

		_hintConfirmLayer.SetVisible(false);
		_rootUI.addChild(_hintConfirmLayer);

		_hintShareLayer = BaseUIFactory.AddNode(200);
		_hintShareLayer.SetAlignPoint(0.5f, 0.0f);

		BaseUITexture bgBlack_02 = BaseUIFactory.AddTexture("Tutorial/bg_black_50", 0);
		bgBlack_02.SetAnchorPoint (0.5f, 0f);
		bgBlack_02.SetPosition(0, 0);
		bgBlack_02.SetScale(BaseUIFactory.HEIGHT / ConstantRes.SYS_TEXTURE_BASE_HEIGHT, BaseUIFactory.HEIGHT / ConstantRes.SYS_TEXTURE_BASE_HEIGHT);
		bgBlack_02.SetBlockTouch(true);
		_hintShareLayer.addChild(bgBlack_02);
		
		BaseUITexture texFrame_02 = BaseUIFactory.AddTexture("Hint/obj_hint_frame", 1);
		texFrame_02.SetPosition(0, BaseUIFactory.HEIGHT / 2);
		_hintShareLayer.addChild(texFrame_02);
		
		BaseUITexture texHint_02 = BaseUIFactory.AddTexture("Hint/tx_hint_movie", 2);
		texHint_02.SetPosition(texFrame_02.GetPosition().x, texFrame_02.GetPosition().y+30);
		_hintShareLayer.addChild(texHint_02);
		
		BaseUIButton btnYes_02 = BaseUIFactory.AddButton("Hint/btn_hint_movie", "Hint/btn_hint_movie", 2, this, "HintShareCallback");
		btnYes_02.SetPosition(texFrame_02.GetPosition().x-75, texFrame_02.GetPosition().y-95);
		_hintShareLayer.addChild(btnYes_02);
		
		BaseUIButton btnNo_02 = BaseUIFactory.AddButton("Hint/btn_hint_movie_no", "Hint/btn_hint_movie_no", 2, this, "HintBtnCallback");
		btnNo_02.SetPosition(texFrame_02.GetPosition().x+75, texFrame_02.GetPosition().y-95);
		_hintShareLayer.addChild(btnNo_02);
		
		_hintShareLayer.SetVisible(false);
		_rootUI.addChild(_hintShareLayer);
	}

	public bool NeedTutorial () {
		// A tutorial needs two things: the level's entry in LEVEL_TUTORIAL, and a per-level saved
		// flag (KEY_TUTORIAL + "_" + level) that defaults to true. TutorialCallback sets that flag
		// to false after the last page.
		if (!ConstantRes.LEVEL_TUTORIAL [Core.Instance.GetGameLevel ()]) {
			return false;
		} 

		return DataManager.Load (ConstantRes.KEY_TUTORIAL + "_" + Core.Instance.GetGameLevel (), true);
	}

	void CreateTutorialLayer()
	{
		// When no tutorial is needed, _tutorial, _tutorialLayer and the tutorial sprites stay
		// null, and TutorialCallback dereferences them.
		if (!NeedTutorial ()) {
			return;
		}

		_tutorialTextures = Resources.LoadAll<Sprite>("GUI/Sprites/Tutorial/1");
		_tutorialNames = new string[_tutorialTextures.Length];
		for (int i=0; i<_tutorialNames.Length; ++i) {
			_tutorialNames[i] = _tutorialTextures[i].name;
		}

		_tutorialLayer = BaseUIFactory.AddNode(100);
		_tutorialLayer.SetAlignPoint(0.5f, 0.0f);

		// A full-screen button whose image is replaced with each tutorial page. Tapping it
		// anywhere advances the tutorial.
		_tutorial = BaseUIFactory.AddButton("none", "none", 0, this, "TutorialCallback");
		_tutorial.SetAnchorPoint(0.5f, 0.0f);
		_tutorial.SetPosition(0,0);
		_tutorialLayer.addChild(_tutorial);

		_tutorialTapSprite = BaseUIFactory.AddTexture("none", 6);
		_tutorialTapSprite.SetPosition(245, BaseUIFactory.HEIGHT-380);
		string[] tapTapAnimName = {"obj_wait_01", "obj_wait_02", "obj_wait_03", "obj_wait_04", "obj_wait_05", "obj_wait_06"};
		_tutorialTapSprite.SetAnimation("GUI/Sprites/Tutorial/", tapTapAnimName, 0.2f);
		_tutorialLayer.addChild(_tutorialTapSprite);

		_tutorialLayer.SetVisible(false);
		_rootUI.addChild(_tutorialLayer);

		// The game is paused before the first page shows. Calling TutorialCallback directly
		// displays page t1 without waiting for a tap.
		Core.Instance.SetState(GameState.PAUSE);
		TutorialCallback(null);
	}
	
	/// <summary>
	/// Called with a new meter target. In hint mode the meter is not used at all.
	/// </summary>
	public void SetProgress(float pRate)
	{
		if (ConstantRes.HINT_MODE) {
			return;
		}
		_progress = pRate;
		// On the first call the sprite is revealed and the meter sound starts. On later calls a
		// still-running animation is stopped so it can restart with the new target; if the
		// animation had already finished, the paused sound is resumed.
		if (_progressPercentTexture.IsVisible() == false) {
			_progressPercentTexture.SetVisible(true);
			AudioManager.Instance.PlaySfxSp();
		} else {
			if (_isPlayingSfxSp == true) {
				StopCoroutine ("AnimateProgress");
			} else {
				AudioManager.Instance.ResumeSfxSp();
			}
		}
		_isPlayingSfxSp = true;
		// Started by name, because StopCoroutine with a string only stops coroutines that were
		// started by that name.
		StartCoroutine("AnimateProgress");
	}

	private IEnumerator AnimateProgress()
	{
		// Runs until the shown value reaches the rounded target. While the state is PAUSE it keeps
		// yielding without advancing, so the meter freezes with the game.
		while(_progressPercent < Mathf.RoundToInt(_progress)) {
			if (Core.Instance.GetState() != GameState.PAUSE) {
				// Below 70 the value rises 100 per second. Above 70 the rate drops by 3 for each
				// point: 70 per second at 80, and 10 per second at 100.
				if (_progressPercent > 70f) {
					_progressPercent += (100f - ((_progressPercent - 70f) * 3))* Time.deltaTime;
				} else {
					_progressPercent += 100 * Time.deltaTime;
				}
				_gamePercent.SetPercentage(_progressPercent, false);
				// The rounded value is split into its decimal digits. For example, 57.6 rounds to
				// 58, which gives [5, 8].
				int[] digits = Mathf.RoundToInt(_progressPercent).ToString().ToCharArray().Select(x => (int)char.GetNumericValue(x)).ToArray();
				// Digits fill the slots from the right: slot 2 takes 8 and slot 1 takes 5. Then j
				// drops below 0 and the loop ends, so slot 0 keeps its previous state.
				for (int i=_progressList.Count-1, j=digits.Length-1; i>=0; --i, --j) {
					if (j < 0) {
						break;
					}
					Sprite texture = _progressTextures[System.Array.IndexOf(_progressNames, "tx_mater_number_" + digits[j])];
					_progressList[i].SetTexture(texture);
					if (_progressList[i].IsVisible() == false) {
						_progressList[i].SetVisible(true);
					}
				}
			}
			yield return null;
		}
		// A full meter stops the sound. A partial one only pauses it, so the next SetProgress can
		// resume it.
		if (_progress >= 100f) {
			AudioManager.Instance.StopSfxSp();
		} else {
			AudioManager.Instance.PauseSfxSp();
		}
		_isPlayingSfxSp = false;
	}

	public void PauseBtnCallback(BaseUIElement pSender)
	{
		// Ignored once the game is over. GAMING switches to PAUSE and PAUSE switches to RESUME. In
		// any other state the tap only plays the click.
		if (Core.Instance.GetState() == GameState.GAMEOVER) {
			return;
		}
		AudioManager.Instance.PlaySfx(ConstantRes.SOUND_SFX_BTN);
		if(Core.Instance.GetState() == GameState.GAMING) {
			PauseSounds();
			Core.Instance.SetState(GameState.PAUSE);
			_pauseLayer.SetVisible(true);
		}
		else if (Core.Instance.GetState() == GameState.PAUSE) {
			ResumeSounds();
			Core.Instance.SetState(GameState.RESUME);
			_pauseLayer.SetVisible(false);
		}
	}

	/// <summary>
	/// Stops the meter sound if it is playing, removes the ads and the banner, then asks Core to
	/// load the level again through NextLevel(true).
	/// </summary>
	public void RetryBtnCallback(BaseUIElement pSender) 
	{
		if (_isPlayingSfxSp == true) {
			AudioManager.Instance.StopSfxSp();
		}
		AudioManager.Instance.PlaySfx(ConstantRes.SOUND_SFX_BTN);
		HideAds();
		AdsManager.Instance.HideBanner();
		Core.Instance.NextLevel(true);
	}

	public void HomeBtnCallback(BaseUIElement pSender) 
	{
		if (_isPlayingSfxSp == true) {
			AudioManager.Instance.StopSfxSp();
		}
		AudioManager.Instance.PlaySfx(ConstantRes.SOUND_SFX_BTN);
		HideAds();
		AdsManager.Instance.HideBanner();
		// Leaves by scene name. The stage-list callback below does the same with "Stage".
		Core.Instance.GoToScene("Home");
	}

	public void StageBtnCallback(BaseUIElement pSender) 
	{
		if (_isPlayingSfxSp == true) {
			AudioManager.Instance.StopSfxSp();
		}
		AudioManager.Instance.PlaySfx(ConstantRes.SOUND_SFX_BTN);
		HideAds();
		AdsManager.Instance.HideBanner();
		Core.Instance.GoToScene("Stage");
	}

	public void NextBtnCallback(BaseUIElement pSender) 
	{
		AudioManager.Instance.PlaySfx(ConstantRes.SOUND_SFX_BTN);
		HideAds();
		// Calls NextLevel without an argument, unlike the retry callback.
		Core.Instance.NextLevel();
	}
	
	public void MoreScoreBtnCallback(BaseUIElement pSender) {
		AudioManager.Instance.PlaySfx(ConstantRes.SOUND_SFX_BTN);
		if (_moreScoreLayer.IsVisible()) {
			_moreScoreLayer.SetVisible(false);
		} else {
			_moreScoreLayer.SetVisible(true);
		}
	}

	/// <summary>
	/// Dismisses the review prompt and shows the ads that ShowWin held back, then re-enables the
	/// result buttons.
	/// </summary>
	public void ReviewCloseBtnCallback(BaseUIElement pSender)
	{
		AudioManager.Instance.PlaySfx(ConstantRes.SOUND_SFX_BTN);
		_reviewLayer.SetVisible(false);
		ShowAds();
		EnableButton(_resultMenuList, null);
	}

	public void ReviewBtnCallback(BaseUIElement pSender) 
	{
		AudioManager.Instance.PlaySfx(ConstantRes.SOUND_SFX_BTN);
		CommonFunction.RateApp();

		// Saving false keeps ShowWin from prompting again. In cheat mode the flag is left set, so
		// the prompt can repeat.
		if (!ConstantRes.CHEAT_MODE) {
			DataManager.Save(ConstantRes.KEY_REVIEW, false);
		}
		_reviewLayer.SetVisible(false);
		ShowAds();
		// The hint label is refreshed from GetHint after the change, so it shows whatever count
		// Core now holds.
		Core.Instance.SetHint(3);
		_hintLabel.SetText("×" + Core.Instance.GetHint());
		// The result buttons are enabled again one second later, through ReviewBugFix, rather than
		// right away.
		StartCoroutine ("ReviewBugFix");
	}

	private IEnumerator ReviewBugFix()
	{
		yield return new WaitForSeconds (1f);
		EnableButton(_resultMenuList, null);
	}
	
	public void StoreNormalCallback(BaseUIElement pSender)
	{
		AudioManager.Instance.PlaySfx(ConstantRes.SOUND_SFX_BTN);
	}
	
	public void StoreStrongCallback(BaseUIElement pSender)
	{
		AudioManager.Instance.PlaySfx(ConstantRes.SOUND_SFX_BTN);
	}

	/// <summary>
	/// Opens or closes whichever hint dialog fits the current count: the movie dialog when no hints
	/// are left, the confirm dialog otherwise. Opening pauses the game and the meter sound; closing
	/// resumes both.
	/// </summary>
	public void HintBtnCallback(BaseUIElement pSender)
	{
		if (Core.Instance.GetState() == GameState.GAMEOVER) {
			return;
		}
		AudioManager.Instance.PlaySfx(ConstantRes.SOUND_SFX_BTN);
		if (Core.Instance.GetHint() < 1) {
			if (_hintShareLayer.IsVisible()) {
				_hintShareLayer.setVisible(false);
				if (_isPlayingSfxSp == true) {
					AudioManager.Instance.ResumeSfxSp();
				}
				Core.Instance.SetState(GameState.RESUME);
			} else {
				if (_isPlayingSfxSp == true) {
					AudioManager.Instance.PauseSfxSp();
				}
				Core.Instance.SetState(GameState.PAUSE);
				_hintShareLayer.SetVisible (true);
			}
		} else {
			if (_hintConfirmLayer.IsVisible()) {
				_hintConfirmLayer.setVisible(false);
				if (_isPlayingSfxSp == true) {
					AudioManager.Instance.ResumeSfxSp();
				}
				Core.Instance.SetState(GameState.RESUME);
			} else {
				if (_isPlayingSfxSp == true) {
					AudioManager.Instance.PauseSfxSp();
				}
				Core.Instance.SetState(GameState.PAUSE);
				_hintConfirmLayer.setVisible (true);
			}
		}
	}

	/// <summary>
	/// Deletes any earlier capture, requests a new one, then polls each frame for the file. It
	/// gives up silently after 5 s, and shows the share layer only once the file exists.
	/// </summary>
	private IEnumerator Screenshot()
	{
		// capture screenshot
		string screenshotFilename = "Screenshot.png";
		// The poll looks under persistentDataPath, where the relative file name given to
		// CaptureScreenshot is expected to be written.
		string pathToImage = Application.persistentDataPath + "/" + screenshotFilename;
		if (File.Exists(pathToImage)) {
			File.Delete(pathToImage);
		}
		
		Application.CaptureScreenshot(screenshotFilename);

		float startTime = Time.time;
		while(!File.Exists(pathToImage)) {
			if (Time.time - startTime > 5) {
				yield break;
			}
			yield return null;
		}
		_hintShareLayer.setVisible(true);
	}
	
	/// <summary>
	/// Spends one hint, updates the label and opens the hint web view for the 1-based stage number.
	/// The state stays PAUSE from when the confirm dialog opened. Setting _checkHint lets Update
	/// restore sound and resume play once the web view closes.
	/// </summary>
	public void HintCallback(BaseUIElement pSender)
	{
		AudioManager.Instance.PlaySfx(ConstantRes.SOUND_SFX_BTN);
		PauseSounds ();
		AudioManager.Instance.PlayBgmSp ();
		Core.Instance.SetHint(-1);
		_hintLabel.SetText("×" + Core.Instance.GetHint());

		_checkHint = true;
		_hintConfirmLayer.setVisible(false);
		CommonFunction.ShowWebViewTube(Core.Instance.GetGameLevel() + 1);
	}
	
	public void HintCloseCallback(BaseUIElement pSender)
	{
		AudioManager.Instance.PlaySfx(ConstantRes.SOUND_SFX_BTN);
		// Resets the hint step, hides _hintLayer and resumes play.
		_hintStep = 0;
		_hintLayer.SetVisible(false);
		Core.Instance.SetState(GameState.RESUME);
	}
	
	public void HintShareCallback(BaseUIElement pSender)
	{
		AudioManager.Instance.PlaySfx(ConstantRes.SOUND_SFX_BTN);
		// Unity Ads is tried first. Its result callback runs for any result: it closes the dialog,
		// resumes, adds one hint, then calls HintBtnCallback. With a hint now available, that call
		// opens the confirm dialog and pauses the game again.
		if (Advertisement.IsReady(ConstantRes.ADS_UNITY_ZONEID)) {
			Advertisement.Show (ConstantRes.ADS_UNITY_ZONEID, new ShowOptions 
			{
				resultCallback = result => 
				{
					Debug.Log (result.ToString ());
					_hintShareLayer.SetVisible (false);
					if (_isPlayingSfxSp == true) {
						AudioManager.Instance.ResumeSfxSp();
					}
					Core.Instance.SetState(GameState.RESUME);
					Core.Instance.SetHint(1);
					_hintLabel.SetText("×" + Core.Instance.GetHint());
					HintBtnCallback (null);
				}
			});
		} else if (AdColony.IsVideoAvailable (ConstantRes.ADS_COLONY_ZONEID) == true) {
			Debug.Log (this.gameObject.name + " triggered playing a video ad.");
			PauseSounds ();
			AdColony.ShowV4VC(false, ConstantRes.ADS_COLONY_ZONEID);
		} else {
			Debug.Log (this.gameObject.name + " tried to trigger playing an ad, but the video is not available yet.");
			// When neither network has a video ready, a notice is shown and the movie dialog stays
			// open.
			CommonFunction.ShowNoVideoAdsDialog ();
		}
	}

	public void ShareBtnCallback(BaseUIElement pSender)
	{
		AudioManager.Instance.PlaySfx(ConstantRes.SOUND_SFX_BTN);
		// Sets the share text, including the 1-based stage number, then opens the share sheet.
		CommonFunction.SetGameShareInfo(
			"G",
			"物理パズル「G」 Stage " + (Core.Instance.GetGameLevel() + 1) + "、ここで詰まってる…",
			"http://share.example/r/g/a/",
			"http://images.example/g/playstore_img.png"
		);
		CommonFunction.ShowGameShareTwitter();
	}

	/// <summary>
	/// Advances the tutorial one page per call. Step 0 scales the button, shows t1, makes the layer
	/// visible and starts the tap animation. Steps 1 to 6 just swap in t2 to t7. At step 10 the
	/// level's flag is saved as false, the layer hides and play resumes.
	/// </summary>
	public void TutorialCallback(BaseUIElement pSender) {
		if(_tutorialStep >= _tutorialTotalStep) {
			DataManager.Save(ConstantRes.KEY_TUTORIAL + "_" + Core.Instance.GetGameLevel(), false);
			_tutorialLayer.SetVisible(false);
			Core.Instance.SetState(GameState.RESUME);
			return;
		}

		// The page sprite is looked up by name before any branch runs. If the name is missing,
		// IndexOf returns -1 and the access throws.
		Sprite texture = _tutorialTextures[System.Array.IndexOf(_tutorialNames, "t" + (_tutorialStep + 1))];
			
		if(_tutorialStep == 0) {
			_tutorial.SetScale(BaseUIFactory.HEIGHT / ConstantRes.SYS_TEXTURE_BASE_HEIGHT, BaseUIFactory.HEIGHT / ConstantRes.SYS_TEXTURE_BASE_HEIGHT);
			_tutorial.SetNormalImage(texture);
			_tutorial.SetSelectedImage(texture);
			_tutorialLayer.SetVisible(true);
			_tutorialTapSprite.PlayAnimation(-1, 0);
		} else if(_tutorialStep == 7) {
			if (_tutorialLayer.IsVisible()) {
				_tutorialLayer.SetVisible(false);
				Core.Instance.SetState(GameState.RESUME);
				return;
			} else {
				_tutorial.SetNormalImage(texture);
				_tutorial.SetSelectedImage(texture);
				Core.Instance.SetState(GameState.PAUSE);
				_tutorialLayer.SetVisible(true);
				_tutorialTapSprite.PlayAnimation(-1, 0);
			}
		} else {
			_tutorial.SetNormalImage(texture);
			_tutorial.SetSelectedImage(texture);
		}
		_tutorialStep++;
	}

	public void MoreappBtnCallback(BaseUIElement pSender)
	{
		AudioManager.Instance.PlaySfx(ConstantRes.SOUND_SFX_BTN);
		// Prefers a page that has already been loaded. Otherwise it builds a query with the
		// language ("ja" when Core reports Japanese, "en" otherwise) and the bundle identifier,
		// and appends it to ADS_MOREAPP.
		if (CommonFunction.IsUrlPreLoaded()) {
			CommonFunction.ShowPreLoadedUrl();
		} else {
			string url = ConstantRes.ADS_MOREAPP;
			if (Core.Instance.GetLanguage() == ConstantRes.SYS_LANG_JAP) {
				url += "l=ja&os=android&pn="+CommonFunction.GetBundleIdentifier();
			} else {
				url += "l=en&os=android&pn="+CommonFunction.GetBundleIdentifier();
			}
			Debug.Log ("Moreapp: " + url);
			CommonFunction.OpenUrl(url, true);
		}
	}

	/// <summary>
	/// Sets every button in the list except pExcept to non-interactive. Passing null excludes
	/// nothing. EnableButton below is the exact reverse.
	/// </summary>
	private void DisableButton(List<BaseUIButton> pMenuList, BaseUIButton pExcept) {
		foreach(BaseUIButton button in pMenuList) {
			if (button != pExcept) {
				button.SetInteractable(false);
			}
		}
	}

	private void EnableButton(List<BaseUIButton> pMenuList, BaseUIButton pExcept) {
		foreach(BaseUIButton button in pMenuList) {
			if (button != pExcept) {
				button.SetInteractable(true);
			}
		}
	}

	void Update()
	{
		// BaseUI's per-frame processing runs first, with this frame's delta time.
		process(Time.deltaTime);

		// Polls the hint web view started by HintCallback. Once it closes, the special music
		// stops, paused sounds resume and the game returns to RESUME, and the check is cleared so
		// this runs once per hint.
		if (_checkHint == true) {
			if (!CommonFunction.IsWebViewTubeVisible()) {
				_checkHint = false;
				AudioManager.Instance.StopBgmSp ();
				ResumeSounds ();
				Core.Instance.SetState (GameState.RESUME);
			}
		}
	}

	void ShowAds()
	{
		/* インタースティシャルの表示 */
		AdsManager.Instance.ShowAdstirIAB (ConstantRes.ADS_ADSTIR_KEY, ConstantRes.ADS_ADSTIR_ID_IAB, AdsPosition.BOTTOM);

		int playCount = DataManager.Load (ConstantRes.KEY_ADS_TIMES, 0);
		playCount += 1;
		if (playCount >= 3) {
			playCount = 0;
			StartCoroutine ("AdfurikunFix");
		}
		DataManager.Save (ConstantRes.KEY_ADS_TIMES, playCount);
	}

	IEnumerator AdfurikunFix()
	{
		// The interstitial is shown one second after the trigger, not in the same frame.
		yield return new WaitForSeconds(1f);
		AdsManager.Instance.ShowAdfurikunInterstitial ();
	}

	void HideAds()
	{
		AdsManager.Instance.HideAdstirAds ();
	}

	/*  AdColonyリワードの結果を受け取るためのコールバック関数です */
	void OnV4VCResult(bool success, string name, int amount)
	{
		// On success this mirrors the Unity Ads path, except it adds the reported amount of hints
		// and resumes all sounds before reopening the confirm dialog. On failure it only logs, and
		// the movie dialog stays open.
		if (success)
		{
			Debug.Log("V4VC SUCCESS: name = " + name + ", amount = " + amount);

			_hintShareLayer.SetVisible (false);
			ResumeSounds();
			Core.Instance.SetState(GameState.RESUME);
			Core.Instance.SetHint(amount);
			_hintLabel.SetText("×" + Core.Instance.GetHint());
			HintBtnCallback (null);

		}
		else
		{
			Debug.LogWarning("V4VC FAILED!");
		}
	}

	/// <summary>
	/// Pauses all sounds, and the meter sound too if it is active. ResumeSounds below is the
	/// matching pair, and callers use them together around dialogs and web views.
	/// </summary>
	private void PauseSounds() {
		AudioManager.Instance.PauseAllSounds();
		if (_isPlayingSfxSp == true) {
			AudioManager.Instance.PauseSfxSp();
		}
	}

	private void ResumeSounds() {
		AudioManager.Instance.ResumeAllSounds();
		if (_isPlayingSfxSp == true) {
			AudioManager.Instance.ResumeSfxSp();
		}
	}

}
