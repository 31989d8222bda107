/*
 * Builds and runs the in-game screen for a tutorial stage in Unity. Start draws a background
 * canvas with a vertical progress meter and digit sprites, a header with pause, retry, store and
 * hint buttons, and overlay layers that start hidden: pause, win, lose, review, store, and the
 * hint confirm, share and viewer layers. Buttons name their callbacks as strings to
 * BaseUIFactory.AddButton. The callbacks show or hide these layers and move the shared state in
 * Core.Instance between GAMING, PAUSE and RESUME, so any overlay that pauses needs a close path
 * that resumes. ShowWin and ShowLose are public and add result titles, stars and a score panel
 * when they are called.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TutorialUI : BaseUI
{
  /// <summary>
  /// Overlay nodes built once in Start. Callbacks only change whether they are visible; they are
  /// never rebuilt or destroyed here.
  /// </summary>
  private BaseUINode _gameLayer;
  private BaseUINode _pauseLayer;
  private BaseUINode _winLayer;
  private BaseUINode _loseLayer;
  /// <summary>
  /// Reassigned by each AddMoreScoreLayer call, so MoreScoreBtnCallback toggles the panel from the
  /// latest ShowWin or ShowLose.
  /// </summary>
  private BaseUINode _moreScoreLayer;
  private BaseUINode _reviewLayer;
  private BaseUINode _storeLayer;
  private BaseUINode _hintConfirmLayer;
  private BaseUINode _hintShareLayer;
  private BaseUINode _hintLayer;
  private BaseUINode _tutorialLayer;

  /// <summary>
  /// Vertical fill meter that grows from the bottom; AnimateProgress fills it one percent per step.
  /// </summary>
  private BaseUIProgressBar _gamePercent;
  /// <summary>
  /// Target percentage that AnimateProgress rounds to an int and climbs toward.
  /// </summary>
  private float _progress;
  /// <summary>
  /// Integer percentage shown now. It only goes up one step at a time, so the meter and the digits
  /// never skip a value.
  /// </summary>
  private int _progressPercent;
  /// <summary>
  /// Three digit slots ordered left to right. AnimateProgress fills them from the right, so the
  /// last slot always holds the ones digit.
  /// </summary>
  private List<BaseUITexture> _progressList;
  private BaseUITexture _progressPercentTexture;
  /// <summary>
  /// Parallel to _progressNames: the sprite at index i has the name at index i, so Array.IndexOf on
  /// the names finds the sprite to use.
  /// </summary>
  private Sprite[] _progressTextures;
  private string[] _progressNames;

  // Hints
  private int _hintStep;
  /// <summary>
  /// Count of hint sprites loaded for the current level. HintCallback wraps _hintStep back to 0
  /// when it reaches this value.
  /// </summary>
  private int _hintTotalStep;
  /// <summary>
  /// Label inside the hint button. It is refreshed from Core.GetHint after a hint is used or
  /// granted, so it shows Core's count, not a local tally.
  /// </summary>
  private BaseUILabel _hintLabel;
  private BaseUITexture _tapSprite;
  /// <summary>
  /// Full-layer button whose normal and selected images are both swapped to the current hint
  /// sprite; tapping it moves to the next sprite.
  /// </summary>
  private BaseUIButton _hint;
  private Sprite[] _hintTextures;

  // Tutorials
  private int _tutorialStep;
  private int _tutorialTotalStep;
  private BaseUIButton _tutorial;
  private Sprite[] _tutorialTextures;

  /// <summary>
  /// Base setup from init() runs in Awake, before Start. Start adds every layer to _rootUI, which
  /// it never assigns itself.
  /// </summary>
  protected void Awake()
  {
    init();
  }

  // Use this for initialization
  public void Start()
  {
    // Initial properties
    {
      // Counters reset on each Start. _tutorialTotalStep is fixed at 10 here, while _hintTotalStep
      // is replaced later by CreateHintLayer with the real sprite count.
      _progress = 0;
      _progressPercent = 0;
      _progressList = new List<BaseUITexture>();

      _hintStep = 0;
      _hintTotalStep = 0;
      _tutorialStep = 0;
      _tutorialTotalStep = 10;
    }

    // create BG and progress
    {
      // Separate canvas for the background and meter, rendered by the main camera at plane
      // distance 500 behind the UI.
      var bg = BaseUIFactory.AddCanvas();
      // Parented to the parent of this object's root, so the canvas sits outside this object's own
      // hierarchy.
      bg.gameObject.transform.SetParent(this.transform.root.parent);
      bg.SetRenderMode(RenderMode.ScreenSpaceCamera, Camera.main, 500f);

      var bgTexture = BaseUIFactory.AddTexture("Home/bg_home", 0);
      bg.addChild(bgTexture);

      _gamePercent = BaseUIFactory.AddProgressBar("Game/bg_mater", 1);
      _gamePercent.SetType(Image.FillMethod.Vertical);
      _gamePercent.SetOrigin(Image.OriginVertical.Bottom);
      bg.addChild(_gamePercent);

      // LoadAll returns every sprite under the path. Their names are copied so sprites can be
      // looked up by name; the array order is not relied on.
      _progressTextures = Resources.LoadAll<Sprite>("GUI/Sprites/Game/tx_mater_number");
      _progressNames = new string[_progressTextures.Length];
      for (int i = 0; i < _progressNames.Length; i++)
      {
        _progressNames[i] = _progressTextures[i].name;
      }

      // The three digit slots start hidden. Each one turns visible only once AnimateProgress first
      // writes a digit into it.
      for (int i = 0; i < 3; i++)
      {
        var texture = BaseUIFactory.AddTexture("Game/tx_mater_number", 2);
        texture.SetVisible(false);
        bg.addChild(texture);
        _progressList.Add(texture);
      }

      _progressPercentTexture = BaseUIFactory.AddTexture("Game/tx_mater_number", 2);
      // Needs a sprite named tx_mater_number_10 in that set; Array.IndexOf returns -1 when the
      // name is absent.
      _progressPercentTexture.SetTexture(_progressTextures[Array.IndexOf(_progressNames, "tx_mater_number_10")]);
      _progressPercentTexture.SetVisible(false);
      bg.addChild(_progressPercentTexture);

      // Z offsets put the meter at -1 and the digits at -2, so the digits draw in front of the
      // meter.
      _progressPercentTexture.SetPosition3D(new Vector3(0, 0, -2));
      _progressPercentTexture.SetPosition(219, 0);
      _gamePercent.SetPosition3D(new Vector3(0, 0, -1));
      for (int i = 0; i < _progressList.Count; i++)
      {
        _progressList[i].SetPosition3D(new Vector3(0, 0, -2));
        // Slots sit 146 apart at x -219, -73 and 73; the extra texture sits at 219, one more step
        // to the right.
        _progressList[i].SetPosition(-219 + 146 * i, 0);
      }

      // The background canvas takes no touches, so taps reach the UI canvas above it.
      bg.SetTouch(false);
    }

    {
      var hintTexture = BaseUIFactory.AddTexture("Hint/obj_hint", 1);
      hintTexture.SetAnchorPoint(0.5f, 1f);
      hintTexture.SetPosition3D(new Vector3(0, 0, -2));
      hintTexture.SetPosition(0 ,BaseUIFactory.HEIGHT / 2 - 110);
    }

    // create game UI layer
    {
      // Header layer aligned to the top centre, so y 0 is the top edge and children hang down from
      // it.
      _gameLayer = BaseUIFactory.AddNode(0);
      _gameLayer.SetAlignPoint(0.5f, 1f);

      var gameTexture = BaseUIFactory.AddTexture("Game/obj_game_header", 1);
      gameTexture.SetAnchorPoint(0.5f, 1f);
      gameTexture.SetPosition(0, 0);
      _gameLayer.addChild(gameTexture);

      var pauseBtn = BaseUIFactory.AddButton("Game/btn_pause_off", "Game/btn_pause_on", 2, this, "PauseBtnCallback");
      pauseBtn.SetAnchorPoint(0f, 1f);
      pauseBtn.SetPosition(-320, 0);
      _gameLayer.addChild(pauseBtn);

      var retryBtn = BaseUIFactory.AddButton("Game/btn_icon_retry_off", "Game/btn_icon_retry_on", 2, this, "RetryBtnCallback");
      retryBtn.SetAnchorPoint(0f, 1f);
      // The retry button's left edge is placed at the pause button's right edge, so the two sit
      // side by side whatever the pause sprite's width.
      retryBtn.SetPosition(pauseBtn.GetPosition().x + pauseBtn.GetContentSize().width, 0);
      _gameLayer.addChild(retryBtn);

      // Level index is zero-based and shown one-based with two digits: index 0 gives "STAGE  01",
      // index 9 gives "STAGE  10".
      var stage = BaseUIFactory.AddLabel("STAGE  " + (Core.Instance.GetGameLevel() + 1).ToString("D2"), "Arial", 2, FontStyle.Normal, 28, 1, false);
      stage.SetPosition(0, -45);
      stage.SetTextFieldSize(200, 50);
      stage.SetFontSize(32);
      stage.SetTextColor(Color.white);
      _gameLayer.addChild(stage);

      var storeBtn = BaseUIFactory.AddButton("Game/btn_store_off", "Game/btn_store_on", 2, this, "StoreBtnCallback");
      storeBtn.SetAnchorPoint(1f, 1f);
      storeBtn.SetPosition(320, 0);
      _gameLayer.addChild(storeBtn);

      var hintBtn = BaseUIFactory.AddButton("Game/btn_hint_off", "Game/btn_hint_on", 3, this, "HintBtnCallback");
      hintBtn.SetAnchorPoint(1f, 1f);
      // Placed one store-button width to the left of the store button. Both anchor on their right
      // edge, so the two buttons touch.
      hintBtn.SetPosition(storeBtn.GetPosition() + new Vector2(-storeBtn.GetContentSize().width, 0));
      // The count is read once here. It goes stale unless HintCallback or ShareBtnCallback
      // rewrites it.
      hintBtn.SetLabel("×" + Core.Instance.GetHint(), Resources.Load<Font>("GUI/Fonts/Arial"), 2, FontStyle.Normal, 28, 1, false);
      _hintLabel = hintBtn.GetLabel();
      _hintLabel.SetAnchorPoint(0f, 0.5f);
      // Anchored on its left edge, half a button width left of the button's origin, minus 6, and
      // half a height down.
      _hintLabel.SetPosition(-hintBtn.GetContentSize().width / 2 - 6, -hintBtn.GetContentSize().height / 2);
      _hintLabel.SetTextFieldSize(40, 40);
      _hintLabel.SetFontSize(24);
      _hintLabel.SetTextColor(Color.white);
      _gameLayer.addChild(hintBtn);
      _rootUI.addChild(_gameLayer);
    }

    {
      // Tutorial text layer kept in no field, so it stays visible for the whole scene.
      var tutorialLayer = BaseUIFactory.AddNode(0);
      tutorialLayer.SetAlignPoint(0.5f, 0.5f);

      var textTexture = BaseUIFactory.AddTexture("Tutorial/tx_01_en", 1);
      textTexture.SetPosition(0, 340);
      tutorialLayer.addChild(textTexture);

      var textTexture2 = BaseUIFactory.AddTexture("Tutorial/tx_01_jp", 1);
      textTexture2.SetPosition(0, 280);
      tutorialLayer.addChild(textTexture2);

      _rootUI.addChild(tutorialLayer);
    }

    // create pause layer
    CreatePauseLayer();

    // create win layer
    CreateWinLayer();

    // create lose layer
    CreateLoseLayer();

    // create review layer
    CreateReviewLayer();

    //create store layer
    CreateStoreLayer();

    // create hint layer
    CreateHintLayer();

    // create tutorial layer
    CreateTutorialLayer();

    // NeedTutorial returns true, so ShowTutorial is called on every Start.
    if (NeedTutorial())
      ShowTutorial();
  }

  private void CreatePauseLayer()
  {
    // Pause overlay. Its close button and the header pause button share PauseBtnCallback, which
    // decides from Core's state whether to open or close.
    _pauseLayer = BaseUIFactory.AddNode(50);
    _pauseLayer.SetAlignPoint(0.5f, 0);

    var bgTexture = BaseUIFactory.AddTexture("Tutorial/bg_black_50", 0);
    bgTexture.SetAnchorPoint(0.5f, 0);
    bgTexture.SetPosition(0, 0);
    // The half-black backdrop blocks touches, so the board and header under the overlay cannot be
    // tapped while it is shown.
    bgTexture.SetBlockTouch(true);
    _pauseLayer.addChild(bgTexture);

    var gameTexture = BaseUIFactory.AddTexture("Game/obj_game_header_pause", 1);
    gameTexture.SetAnchorPoint(1f, 1f);
    // Aligned to the bottom, so y = HEIGHT is the top of the screen; the header is pinned there
    // with its top-right corner at x -244.
    gameTexture.SetPosition(-244, BaseUIFactory.HEIGHT);
    _pauseLayer.addChild(gameTexture);

    // Middle of the space under the header, shifted up 50. Example: HEIGHT 1136 and a header 100
    // tall give (1136 - 100) / 2 + 50 = 568. The title, retry, home and stage buttons are placed
    // relative to it.
    float bgPositionY = (BaseUIFactory.HEIGHT - gameTexture.GetContentSize().height) / 2 + 50;

    var closeBtn = BaseUIFactory.AddButton("Game/btn_close_off", "Game/btn_close_on", 2, this, "PauseBtnCallback");
    closeBtn.SetAnchorPoint(0f, 1f);
    closeBtn.SetPosition(-320, BaseUIFactory.HEIGHT);
    _pauseLayer.addChild(closeBtn);

    var pauseTexture = BaseUIFactory.AddTexture("Game/tx_pause", 1);
    pauseTexture.SetPosition(0, bgPositionY + 165);
    _pauseLayer.addChild(pauseTexture);

    var retryBtn = BaseUIFactory.AddButton("Result/btn_icon_result_retry_off", "Result/btn_icon_result_retry_on", 1, this, "RetryBtnCallback");
    retryBtn.SetPosition(0, bgPositionY + 60);
    _pauseLayer.addChild(retryBtn);

    var homeBtn = BaseUIFactory.AddButton("Result/btn_icon_result_home_off", "Result/btn_icon_result_home_on", 1, this, "HomeBtnCallback");
    homeBtn.SetPosition(-80, bgPositionY - 65);
    _pauseLayer.addChild(homeBtn);

    var stageBtn = BaseUIFactory.AddButton("Result/btn_icon_result_stagelist_off", "Result/btn_icon_result_stagelist_on", 1, this, "StageBtnCallback");
    stageBtn.SetPosition(80, bgPositionY - 65);
    _pauseLayer.addChild(stageBtn);

    _pauseLayer.SetVisible(false);
    _rootUI.addChild(_pauseLayer);
  }

  private void CreateWinLayer()
  {
    // Win result screen, shown by ShowWin. Title, stars and the score panel are added only when
    // ShowWin runs.
    _winLayer = BaseUIFactory.AddNode(100);
    _winLayer.SetAlignPoint(0.5f, 0);

    var bgTexture = BaseUIFactory.AddTexture("Home/bg_home", 0);
    bgTexture.SetAnchorPoint(0.5f, 0);
    bgTexture.SetPosition(0, 0);
    _winLayer.addChild(bgTexture);

    var homeBtn = BaseUIFactory.AddButton("Result/btn_icon_result_home_off","Result/btn_icon_result_home_on", 2, this, "HomeBtnCallback");
    _winLayer.addChild(homeBtn);

    var retryBtn = BaseUIFactory.AddButton("Result/btn_icon_result_retry_off","Result/btn_icon_result_retry_on", 2, this, "RetryBtnCallback");
    _winLayer.addChild(retryBtn);

    var stageBtn = BaseUIFactory.AddButton("Result/btn_icon_result_stagelist_off","Result/btn_icon_result_stagelist_on", 2, this, "StageBtnCallback");
    _winLayer.addChild(stageBtn);

    var nextBtn = BaseUIFactory.AddButton("Result/btn_tx_nextstage_off", "Result/btn_tx_nextstage_on", 2, this, "NextBtnCallback");
    // The next-stage button is attached only while another level exists. Example: with
    // GAME_MAX_LEVEL 20, index 18 gives 19 < 20 and the button is added; index 19 gives 20 < 20,
    // so it is not. It is still positioned below either way.
    if (Core.Instance.GetGameLevel() + 1 < ConstantRes.GAME_MAX_LEVEL)
      _winLayer.addChild(nextBtn);

    var shareBtn = BaseUIFactory.AddButton("Result/btn_twitter", "Result/btn_twitter", 2, this, "ShareBtnCallback");
    _winLayer.addChild(shareBtn);


    // Two fixed layouts picked by screen height: below 1100 the rows sit lower and closer
    // together. The same threshold is used in CreateLoseLayer, ShowWin, ShowLose and
    // AddMoreScoreLayer, so they line up.
    if (BaseUIFactory.HEIGHT < 1100)
    {
      homeBtn.SetPosition(0, 585);
      retryBtn.SetPosition(-190, 585);
      stageBtn.SetPosition(190, 585);
      nextBtn.SetPosition(-40, 690);
      shareBtn.SetPosition(125, 690);
    }
    else
    {
      homeBtn.SetPosition(0, 565);
      retryBtn.SetPosition(-190, 565);
      stageBtn.SetPosition(190, 565);
      nextBtn.SetPosition(-40, 770);
      shareBtn.SetPosition(125, 770);
    }

    // Three empty star slots at x -110, 0 and 110. ShowWin puts earned stars on the same
    // coordinates so they cover these slots.
    for (int i = 0; i < 3; i++)
    {
      var starHole = BaseUIFactory.AddTexture("Result/obj_star_hole", 2);
      if (BaseUIFactory.HEIGHT < 1100)
        starHole.SetPosition(-110 + i * 110, 770);
      else
        starHole.SetPosition(-110 + i * 110, 890);
      _winLayer.addChild(starHole);
    }

    _winLayer.SetVisible(false);
    _rootUI.addChild(_winLayer);
  }

  private void CreateLoseLayer()
  {
    // Lose screen, built the same way as the win screen. A more-apps button replaces retry in the
    // lower row, and a text retry button takes the upper row where next-stage sits on the win
    // screen.
    _loseLayer = BaseUIFactory.AddNode(100);
    _loseLayer.SetAlignPoint(0.5f, 0);

    var bgTexture = BaseUIFactory.AddTexture("Home/bg_home", 0);
    bgTexture.SetAnchorPoint(0.5f, 0);
    bgTexture.SetPosition(0, 0);
    _loseLayer.addChild(bgTexture);

    var homeBtn = BaseUIFactory.AddButton("Result/btn_icon_result_home_off", "Result/btn_icon_result_home_on", 2, this, "HomeBtnCallback");
    _loseLayer.addChild(homeBtn);

    var moreappBtn = BaseUIFactory.AddButton("Result/btn_icon_result_moreapps_off", "Result/btn_icon_result_moreapps_on", 2, this, "MoreappBtnCallback");
    _loseLayer.addChild(moreappBtn);

    var stageBtn = BaseUIFactory.AddButton("Result/btn_icon_result_stagelist_off", "Result/btn_icon_result_stagelist_on", 2, this, "StageBtnCallback");
    _loseLayer.addChild(stageBtn);

    var retryBtn = BaseUIFactory.AddButton("Result/btn_tx_retry_off", "Result/btn_tx_retry_on",
        2, this, "RetryBtnCallback");
    _loseLayer.addChild(retryBtn);

    if (BaseUIFactory.HEIGHT < 1100)
    {
      homeBtn.SetPosition(0, 585);
      moreappBtn.SetPosition(-190, 585);
      stageBtn.SetPosition(190, 585);
      retryBtn.SetPosition(0, 690);
    }
    else
    {
      homeBtn.SetPosition(0, 565);
      moreappBtn.SetPosition(-190, 565);
      stageBtn.SetPosition(190, 565);
      retryBtn.SetPosition(0, 770);
    }

    for (int i = 0; i < 3; i++)
    {
      var starHole = BaseUIFactory.AddTexture("Result/obj_star_hole", 2);
      if (BaseUIFactory.HEIGHT < 1100)
        starHole.SetPosition(-110 + i * 110, 770);
      else
        starHole.SetPosition(-110 + i * 110, 890);
      _loseLayer.addChild(starHole);
    }

    _loseLayer.SetVisible(false);
    _rootUI.addChild(_loseLayer);
  }

  public void ShowWin(int pStar, int pTotalScore, int pLevelScore, int pTimeScore, int pBallScore)
  {
    // Each call adds new title, star and score-panel children to the win layer, so a second call
    // stacks a second set on the first.
    _winLayer.SetVisible(true);

    // The score panel is added before the title and stars and stays hidden until the score button
    // is tapped.
    AddMoreScoreLayer(_winLayer, pTotalScore, pLevelScore, pTimeScore, pBallScore);

    var titleTexture = BaseUIFactory.AddTexture("Result/tx_clear_01", 2);
    if (BaseUIFactory.HEIGHT < 1100)
      titleTexture.SetPosition(0, 890);
    else
      titleTexture.SetPosition(0, 1045);
    // Title animates through the two frames from this folder at 0.1 s per frame.
    string[] titleName = { "tx_clear_01", "tx_clear_02" };
    titleTexture.SetAnimation("GUI/Sprites/Result/", titleName, 0.1f);
    titleTexture.PlayAnimation(1, 0);
    _winLayer.addChild(titleTexture);

    // One animated star per earned star, placed over the holes. The holes assume pStar is at most
    // 3; a fourth star would land at x 220.
    for (int i = 0; i < pStar; i++)
    {
      var starTexture = BaseUIFactory.AddTexture("none", 2);
      if (BaseUIFactory.HEIGHT < 1100)
        starTexture.SetPosition(-110 + i * 110, 770);
      else
        starTexture.SetPosition(-110 + i * 110, 890);
      string[] starName = { "obj_star_01", "obj_star_02", "obj_star_03" };
      starTexture.SetAnimation("GUI/Sprites/Result/", starName, 0.1f);
      // Stars start one after another: star 0 at 0 s, star 1 at 0.3 s, star 2 at 0.6 s.
      starTexture.PlayAnimation(1, 0.3f * i);
      _winLayer.addChild(starTexture);
    }
  }

  public void ShowLose(int pTotalScore, int pLevelScore, int pTimeScore, int pBallScore)
  {
    // Same order as ShowWin without stars: show the layer, attach the score panel, then the
    // three-frame failed title.
    _loseLayer.SetVisible(true);

    AddMoreScoreLayer(_loseLayer, pTotalScore, pLevelScore, pTimeScore, pBallScore);

    var titleTexture = BaseUIFactory.AddTexture("Result/tx_failed_01", 2);
    if (BaseUIFactory.HEIGHT < 1100)
      titleTexture.SetPosition(0, 890);
    else
      titleTexture.SetPosition(0, 1045);
    string[] titleName = { "tx_failed_01", "tx_failed_02", "tx_failed_03" };
    titleTexture.SetAnimation("GUI/Sprites/Result/", titleName, 0.1f);
    titleTexture.PlayAnimation(1, 0);
    _loseLayer.addChild(titleTexture);
  }

  private void AddMoreScoreLayer(BaseUINode pLayer, int pTotalScore, int pLevelScore, int pTimeScore, int pBallScore)
  {
    // Score button anchored on its right edge at x 305, near the right side. Its label shows the
    // total, and tapping it shows or hides the detail panel.
    var moreScoreBtn = BaseUIFactory.AddButton("Result/btn_score_off", "Result/btn_score_on", 3, this, "MoreScoreBtnCallback");
    moreScoreBtn.SetAnchorPoint(1f, 0.5f);
    moreScoreBtn.SetLabel("Total Score " + pTotalScore, Resources.Load<Font>("GUI/Fonts/Arial"), 2, FontStyle.Normal, 28, 1, false);
    var moreScoreLabel = moreScoreBtn.GetLabel();
    moreScoreLabel.SetAnchorPoint(1, 0.5f);
    // The label sizes itself to its text and grows leftward from its right anchor, so long totals
    // extend into the button rather than off screen.
    moreScoreLabel.SetTextFieldSizeFitter(UnityEngine.UI.ContentSizeFitter.FitMode.PreferredSize, UnityEngine.UI.ContentSizeFitter.FitMode.PreferredSize);
    moreScoreLabel.SetPosition(-30, 0);
    moreScoreLabel.SetFontSize(24);
    moreScoreLabel.SetTextColor(Color.white);
    moreScoreLabel.SetTextAlignment(TextAnchor.MiddleRight);
    pLayer.addChild(moreScoreBtn);

    // Replaces any earlier panel reference. Panels from older calls remain children of their
    // layers but can no longer be toggled.
    _moreScoreLayer = BaseUIFactory.AddNode(101);
    _moreScoreLayer.SetAlignPoint(0.5f, 0);

    // The panel background is itself a button with the same callback, so tapping anywhere on the
    // open panel closes it.
    var moreScoreBgBtn = BaseUIFactory.AddButton("Result/bg_score", "Result/bg_score", 0, this, "MoreScoreBtnCallback");
    _moreScoreLayer.addChild(moreScoreBgBtn);

    var stageLabel = BaseUIFactory.AddLabel("Stage " + (Core.Instance.GetGameLevel() + 1).ToString("D2"), "Arial", 2, FontStyle.Normal, 28, 1, false);
    stageLabel.SetTextFieldSize(200, 50);
    stageLabel.SetFontSize(24);
    stageLabel.SetTextColor(Color.white);
    _moreScoreLayer.addChild(stageLabel);

    // Each row pairs a left-anchored caption at x -110 with a right-anchored value at x 110, so
    // captions and numbers align to opposite edges of the panel.
    var levelScoreLabel = BaseUIFactory.AddLabel("Level Score", "Arial", 2, FontStyle.Normal, 28, 1, false);
    levelScoreLabel.SetAnchorPoint(0, 0.5f);
    levelScoreLabel.SetTextAlignment(TextAnchor.MiddleLeft);
    levelScoreLabel.SetTextFieldSize(200, 50);
    levelScoreLabel.SetFontSize(22);
    levelScoreLabel.SetTextColor(Color.white);
    _moreScoreLayer.addChild(levelScoreLabel);

    var levelScoreValue = BaseUIFactory.AddLabel(pLevelScore.ToString(), "Arial", 2, FontStyle.Normal, 28, 1, false);
    levelScoreValue.SetAnchorPoint(1, 0.5f);
    levelScoreValue.SetTextAlignment(TextAnchor.MiddleRight);
    levelScoreValue.SetTextFieldSize(200, 50);
    levelScoreValue.SetFontSize(22);
    levelScoreValue.SetTextColor(Color.white);
    _moreScoreLayer.addChild(levelScoreValue);

    var timeScoreLabel = BaseUIFactory.AddLabel("Time Bonus", "Arial", 2, FontStyle.Normal, 28, 1, false);
    timeScoreLabel.SetAnchorPoint(0, 0.5f);
    timeScoreLabel.SetTextAlignment(TextAnchor.MiddleLeft);
    timeScoreLabel.SetTextFieldSize(200, 50);
    timeScoreLabel.SetFontSize(22);
    timeScoreLabel.SetTextColor(Color.white);
    _moreScoreLayer.addChild(timeScoreLabel);

    var timeScoreValue = BaseUIFactory.AddLabel(pTimeScore.ToString(), "Arial", 2, FontStyle.Normal, 28, 1, false);
    timeScoreValue.SetAnchorPoint(1, 0.5f);
    timeScoreValue.SetTextAlignment(TextAnchor.MiddleRight);
    timeScoreValue.SetTextFieldSize(200, 50);
    timeScoreValue.SetFontSize(22);
    timeScoreValue.SetTextColor(Color.white);
    _moreScoreLayer.addChild(timeScoreValue);

    var ballLeftLabel = BaseUIFactory.AddLabel("Bomb Left", "Arial", 2, FontStyle.Normal, 28, 1, false);
    ballLeftLabel.SetAnchorPoint(0, 0.5f);
    ballLeftLabel.SetTextAlignment(TextAnchor.MiddleLeft);
    ballLeftLabel.SetTextFieldSize(200, 50);
    ballLeftLabel.SetFontSize(22);
    ballLeftLabel.SetTextColor(Color.white);
    _moreScoreLayer.addChild(ballLeftLabel);

    var ballLeftValue = BaseUIFactory.AddLabel(pBallScore.ToString(), "Arial", 2, FontStyle.Normal, 28, 1, false);
    ballLeftValue.SetAnchorPoint(1, 0.5f);
    ballLeftValue.SetTextAlignment(TextAnchor.MiddleRight);
    ballLeftValue.SetTextFieldSize(200, 50);
    ballLeftValue.SetFontSize(22);
    ballLeftValue.SetTextColor(Color.white);
    _moreScoreLayer.addChild(ballLeftValue);

    var totalScoreLabel = BaseUIFactory.AddLabel("Total Score", "Arial", 2, FontStyle.Normal, 28, 1, false);
    totalScoreLabel.SetAnchorPoint(0, 0.5f);
    totalScoreLabel.SetTextAlignment(TextAnchor.MiddleLeft);
    totalScoreLabel.SetTextFieldSize(200, 50);
    totalScoreLabel.SetFontSize(26);
    totalScoreLabel.SetTextColor(Color.white);
    _moreScoreLayer.addChild(totalScoreLabel);

    var totalScoreValue = BaseUIFactory.AddLabel(pTotalScore.ToString(), "Arial", 2, FontStyle.Normal, 28, 1, false);
    totalScoreValue.SetAnchorPoint(1, 0.5f);
    totalScoreValue.SetTextAlignment(TextAnchor.MiddleRight);
    totalScoreValue.SetTextFieldSize(200, 50);
    totalScoreValue.SetFontSize(26);
    totalScoreValue.SetTextColor(Color.white);
    _moreScoreLayer.addChild(totalScoreValue);

    // Tall layout puts the panel 155 higher than the short one (900 versus 745). The offsets
    // between rows are the same in both.
    if (BaseUIFactory.HEIGHT >= 1100)
    {
      moreScoreBtn.SetPosition(305, 985);
      moreScoreBgBtn.SetPosition(0, 900);
      stageLabel.SetPosition(0, 975);
      levelScoreLabel.SetPosition(-110, 935);
      levelScoreValue.SetPosition(110, 935);
      timeScoreLabel.SetPosition(-110, 905);
      timeScoreValue.SetPosition(110, 905);
      ballLeftLabel.SetPosition(-110, 875);
      ballLeftValue.SetPosition(110, 875);
      totalScoreLabel.SetPosition(-110, 825);
      totalScoreValue.SetPosition(110, 825);
    }
    else
    {
      moreScoreBtn.SetPosition(305, 830);
      moreScoreBgBtn.SetPosition(0, 745);
      stageLabel.SetPosition(0, 820);
      levelScoreLabel.SetPosition(-110, 780);
      levelScoreValue.SetPosition(110, 780);
      timeScoreLabel.SetPosition(-110, 750);
      timeScoreValue.SetPosition(110, 750);
      ballLeftLabel.SetPosition(-110, 720);
      ballLeftValue.SetPosition(110, 720);
      totalScoreLabel.SetPosition(-110, 670);
      totalScoreValue.SetPosition(110, 670);
    }

    _moreScoreLayer.SetVisible(false);
    pLayer.addChild(_moreScoreLayer);
  }

  private void CreateReviewLayer()
  {
    // Review prompt. ShowReview pauses the game; both of its buttons hide it and resume.
    _reviewLayer = BaseUIFactory.AddNode(200);
    _reviewLayer.SetAlignPoint(0.5f, 0);

    var bgTexture = BaseUIFactory.AddTexture("Tutorial/bg_black_50", 0);
    bgTexture.SetAnchorPoint(0.5f, 0);
    bgTexture.SetPosition(0, 0);
    bgTexture.SetBlockTouch(true);
    _reviewLayer.addChild(bgTexture);

    var frameTexture = BaseUIFactory.AddTexture("Review/obj_evaluate_frame", 1);
    frameTexture.SetPosition(0, BaseUIFactory.HEIGHT / 2);
    _reviewLayer.addChild(frameTexture);

    var closeBtn = BaseUIFactory.AddButton("Review/btn_close", "Review/btn_close", 2, this, "ReviewCloseBtnCallback");
    // Close button placed 215 right and 190 above the frame centre, which is at half the screen
    // height.
    closeBtn.SetPosition(frameTexture.GetPosition().x + 215, frameTexture.GetPosition().y + 190);
    _reviewLayer.addChild(closeBtn);

    var reviewBtn = BaseUIFactory.AddButton("Review/btn_evaluate_off", "Review/btn_evaluate_on", 2, this, "ReviewBtnCallback");
    reviewBtn.SetPosition(frameTexture.GetPosition().x, frameTexture.GetPosition().y - 30);
    _reviewLayer.addChild(reviewBtn);

    _reviewLayer.SetVisible(false);
    _rootUI.addChild(_reviewLayer);
  }

  public void ShowReview()
  {
    // Pauses before showing, so the matching resume comes from ReviewCloseBtnCallback or
    // ReviewBtnCallback.
    Core.Instance.SetState(GameState.PAUSE);
    _reviewLayer.SetVisible(true);
  }

  private void CreateStoreLayer()
  {
    // Store overlay, toggled by StoreBtnCallback from the header store button and from this
    // layer's own close button.
    _storeLayer = BaseUIFactory.AddNode(50);
    _storeLayer.SetAlignPoint(0.5f, 0);

    var bgTexture = BaseUIFactory.AddTexture("Tutorial/bg_black_50", 0);
    bgTexture.SetAnchorPoint(0.5f, 0);
    bgTexture.SetPosition(0, 0);
    bgTexture.SetBlockTouch(true);
    _storeLayer.addChild(bgTexture);

    var gameTexture = BaseUIFactory.AddTexture("Game/obj_game_header_pause", 1);
    gameTexture.SetAnchorPoint(0f, 1f);
    // Header strip pinned top-left at x 239, mirroring the pause layer, whose strip is pinned
    // top-right at -244.
    gameTexture.SetPosition(239, BaseUIFactory.HEIGHT);
    _storeLayer.addChild(gameTexture);

    var closeBtn = BaseUIFactory.AddButton("Game/btn_close_off", "Game/btn_close_on", 2, this, "StoreBtnCallback");
    closeBtn.SetAnchorPoint(1f, 1f);
    closeBtn.SetPosition(320, BaseUIFactory.HEIGHT);
    _storeLayer.addChild(closeBtn);

    // Same centring formula as the pause layer; the title, items and buy text are placed from it.
    float bgPositionY = (BaseUIFactory.HEIGHT - gameTexture.GetContentSize().height) / 2 + 50;

    var storeTexture = BaseUIFactory.AddTexture("Store/tx_store", 1);
    storeTexture.SetPosition(0, bgPositionY + 165);
    _storeLayer.addChild(storeTexture);

    var item1Btn = BaseUIFactory.AddButton("Store/sample_item_01", "Store/sample_item_01", 1, this, string.Empty);
    item1Btn.SetPosition(-125, bgPositionY);
    _storeLayer.addChild(item1Btn);

    var item2Btn = BaseUIFactory.AddButton("Store/sample_item_02", "Store/sample_item_02", 1, this, string.Empty);
    item2Btn.SetPosition(125, bgPositionY);
    _storeLayer.addChild(item2Btn);

    var buyTexture = BaseUIFactory.AddTexture("Store/tx_buy_item", 1);
    buyTexture.SetPosition(0, bgPositionY - 160);
    _storeLayer.addChild(buyTexture);

    _storeLayer.SetVisible(false);
    _rootUI.addChild(_storeLayer);
  }

  private void CreateHintLayer()
  {
    // Confirm dialog shown when Core reports at least one hint. Yes opens the hint viewer through
    // HintCallback; no closes the dialog through HintBtnCallback.
    _hintConfirmLayer = BaseUIFactory.AddNode(200);
    _hintConfirmLayer.SetAlignPoint(0.5f, 0);

    var bgTexture = BaseUIFactory.AddTexture("Tutorial/bg_black_50", 0);
    bgTexture.SetAnchorPoint(0.5f, 0);
    bgTexture.SetPosition(0, 0);
    bgTexture.SetBlockTouch(true);
    _hintConfirmLayer.addChild(bgTexture);

    var frameTexture = BaseUIFactory.AddTexture("Hint/obj_hint_frame", 1);
    frameTexture.SetPosition(0, BaseUIFactory.HEIGHT / 2);
    _hintConfirmLayer.addChild(frameTexture);

    var textTexture = BaseUIFactory.AddTexture("Hint/tx_hint_use", 2);
    textTexture.SetPosition(frameTexture.GetPosition().x, frameTexture.GetPosition().y + 30);
    _hintConfirmLayer.addChild(textTexture);

    var confirmBtn = BaseUIFactory.AddButton("Hint/btn_hint_use_yes", "Hint/btn_hint_use_yes", 2, this, "HintCallback");
    confirmBtn.SetPosition(frameTexture.GetPosition().x - 75, frameTexture.GetPosition().y - 95);
    _hintConfirmLayer.addChild(confirmBtn);

    var cancelBtn = BaseUIFactory.AddButton("Hint/btn_hint_use_no", "Hint/btn_hint_use_no", 2, this, "HintBtnCallback");
    cancelBtn.SetPosition(frameTexture.GetPosition().x + 75, frameTexture.GetPosition().y - 95);
    _hintConfirmLayer.addChild(cancelBtn);

    _hintConfirmLayer.SetVisible(false);
    _rootUI.addChild(_hintConfirmLayer);

    // Share dialog shown when Core reports no hints. Share runs ShareBtnCallback, which grants a
    // hint; no closes it through HintBtnCallback.
    _hintShareLayer = BaseUIFactory.AddNode(200);
    _hintShareLayer.SetAlignPoint(0.5f, 0);

    var bgTexture2 = BaseUIFactory.AddTexture("Tutorial/bg_black_50", 0);
    bgTexture2.SetAnchorPoint(0.5f, 0);
    bgTexture2.SetPosition(0, 0);
    bgTexture2.SetBlockTouch(true);
    _hintShareLayer.addChild(bgTexture2);

    var frameTexture2 = BaseUIFactory.AddTexture("Hint/obj_hint_frame", 1);
    frameTexture2.SetPosition(0, BaseUIFactory.HEIGHT / 2);
    _hintShareLayer.addChild(frameTexture2);

    var textTexture2 = BaseUIFactory.AddTexture("Hint/tx_hint_share", 2);
    textTexture2.SetPosition(frameTexture2.GetPosition().x, frameTexture2.GetPosition().y + 30);
    _hintShareLayer.addChild(textTexture2);

    var confirmBtn2 = BaseUIFactory.AddButton("Hint/btn_hint_share", "Hint/btn_hint_share", 2, this, "ShareBtnCallback");
    confirmBtn2.SetPosition(frameTexture2.GetPosition().x - 75, frameTexture2.GetPosition().y - 95);
    _hintShareLayer.addChild(confirmBtn2);

    var cancelBtn2 = BaseUIFactory.AddButton("Hint/btn_hint_use_no", "Hint/btn_hint_use_no", 2, this, "HintBtnCallback");
    cancelBtn2.SetPosition(frameTexture2.GetPosition().x + 75, frameTexture2.GetPosition().y - 95);
    _hintShareLayer.addChild(cancelBtn2);

    _hintShareLayer.SetVisible(false);
    _rootUI.addChild(_hintShareLayer);

    // Hint sprites load from a folder named by the one-based level number, so level index 0 reads
    // "GUI/Sprites/Hint/1". HintCallback needs at least one sprite here, since it always shows
    // index _hintStep.
    _hintTextures = Resources.LoadAll<Sprite>("GUI/Sprites/Hint/" + (Core.Instance.GetGameLevel() + 1));
    Debug.Log("_hintTextures size " + _hintTextures.Length);
    _hintTotalStep = _hintTextures.Length;

    _hintLayer = BaseUIFactory.AddNode(50);
    _hintLayer.SetAlignPoint(0.5f, 0);

    // Full-layer button that HintCallback fills with the current hint image. Tapping it calls
    // HintCallback again, which moves to the next image.
    _hint = BaseUIFactory.AddButton("none", "none", 0, this, "HintCallback");
    _hint.SetAnchorPoint(0.5f, 0);
    _hint.SetPosition(0, 0);
    _hintLayer.addChild(_hint);

    // Copy of the game header made of plain textures, not buttons, so pause, retry and store look
    // present but do nothing while hints are shown.
    var gameTexture = BaseUIFactory.AddTexture("Game/obj_game_header", 1);
    gameTexture.SetAnchorPoint(0.5f, 1f);
    gameTexture.SetPosition(0, BaseUIFactory.HEIGHT);
    _hintLayer.addChild(gameTexture);

    var pauseBtn = BaseUIFactory.AddTexture("Game/btn_pause_off", 2);
    pauseBtn.SetAnchorPoint(0f, 1f);
    pauseBtn.SetPosition(-320, BaseUIFactory.HEIGHT);
    _hintLayer.addChild(pauseBtn);

    var retryBtn = BaseUIFactory.AddTexture("Game/btn_icon_retry_off", 2);
    retryBtn.SetAnchorPoint(0f, 1f);
    retryBtn.SetPosition(pauseBtn.GetPosition().x + pauseBtn.GetContentSize().width, BaseUIFactory.HEIGHT);
    _hintLayer.addChild(retryBtn);

    var stage = BaseUIFactory.AddLabel("STAGE  " + (Core.Instance.GetGameLevel() + 1).ToString("D2"), "Arial", 2, FontStyle.Normal, 28, 1, false);
    stage.SetPosition(0, BaseUIFactory.HEIGHT - 45);
    stage.SetTextFieldSize(200, 50);
    stage.SetFontSize(32);
    stage.SetTextColor(Color.white);
    _hintLayer.addChild(stage);

    var storeBtn = BaseUIFactory.AddTexture("Game/btn_store_off", 2);
    storeBtn.SetAnchorPoint(1f, 1f);
    storeBtn.SetPosition(320, BaseUIFactory.HEIGHT);
    _hintLayer.addChild(storeBtn);

    //ui canvas
    var uiCanvasBg = BaseUIFactory.AddTexture("Tutorial/bg_black_50", 3);
    // Half-black strip from 88 below the top up to the screen top. It blocks touches over the
    // copied header, leaving only the close button above it usable.
    uiCanvasBg.SetAnchorPoint(0.5f, 0);
    uiCanvasBg.SetPosition(0, BaseUIFactory.HEIGHT - 88);
    uiCanvasBg.SetBlockTouch(true);
    _hintLayer.addChild(uiCanvasBg);

    var hintTexture = BaseUIFactory.AddTexture("Game/obj_game_header_hint", 4);
    hintTexture.SetAnchorPoint(0f, 1f);
    hintTexture.SetPosition(161, BaseUIFactory.HEIGHT);
    _hintLayer.addChild(hintTexture);

    // Close button shares the hint header texture's position and anchor, so it sits on that
    // texture's top-left corner.
    var closeBtn = BaseUIFactory.AddButton("Game/btn_close_off", "Game/btn_close_on", 5, this, "HintCloseCallback");
    closeBtn.SetAnchorPoint(0f, 1f);
    closeBtn.SetPosition(hintTexture.GetPosition());
    _hintLayer.addChild(closeBtn);

    // Looping tap animation. -1 is passed as the repeat count, while other animations here pass 1.
    _tapSprite = BaseUIFactory.AddTexture("none", 6);
    _tapSprite.SetPosition(265, BaseUIFactory.HEIGHT - 200);
    string[] tapName = { "obj_wait_01", "obj_wait_02", "obj_wait_03", "obj_wait_04", "obj_wait_05", "obj_wait_06" };
    _tapSprite.SetAnimation("GUI/Sprites/Tutorial/", tapName, 0.1f);
    _tapSprite.PlayAnimation(-1, 0);
    _hintLayer.addChild(_tapSprite);

    _hintLayer.SetVisible(false);
    _rootUI.addChild(_hintLayer);
  }

  private bool NeedTutorial()
  {
    // Start and CreateTutorialLayer both consult this result.
    return true;
  }

  private void CreateTutorialLayer()
  {
    if (!NeedTutorial())
      return;
  }

  private void ShowTutorial()
  {
  }

  public void SetProgress(float pRate)
  {
  }

  IEnumerator AnimateProgress()
  {
    // Step count fixed at the start. Each step waits delayFactor / times, so the whole climb takes
    // about 0.7 to 1 s whatever its size. Example: 0 to 50 gives 50 steps of 0.7 / 50 = 0.014 s,
    // about 0.7 s in all.
    int times = Mathf.RoundToInt(_progress) - _progressPercent;
    while (_progressPercent != Mathf.RoundToInt(_progress))
    {
      // Steps below 80 percent use the shorter factor, so the meter moves faster there and slows
      // for the last stretch.
      float delayFactor;
      if (_progressPercent < 80)
        delayFactor = 0.7f;
      else
        delayFactor = 1f;
      // While paused the percentage holds but the loop still waits, so a pause only stretches the
      // animation and no steps are lost.
      if (Core.Instance.GetState() != GameState.PAUSE)
      {
        _progressPercent++;
        _gamePercent.SetPercentage(_progressPercent, false, 1.0f);
        // Splits the percentage into decimal digits. Example: 57 gives [5, 7] and 100 gives [1, 0,
        // 0].
        int[] digits = _progressPercent.ToString().ToCharArray().Select(x => (int)(Char.GetNumericValue(x))).ToArray();
        int index = digits.Length - 1;
        // Fills slots from the right. For 57, slot 2 gets 7 and slot 1 gets 5, then index is -1
        // and the loop stops; slot 0 stays hidden until the value reaches 100.
        for (int i = _progressList.Count - 1; i >= 0; i--)
        {
          if (index < 0)
            break;
          var sprite = _progressTextures[Array.IndexOf(_progressNames, "tx_mater_number_" + digits[index])];
          _progressList[i].SetTexture(sprite);
          if (!_progressList[i].IsVisible())
            _progressList[i].SetVisible(true);
          index--;
        }
      }
      yield return new WaitForSeconds(delayFactor / times);
    }
  }

  public void Update()
  {
    // Forwards the frame time to the base class each frame.
    process(Time.deltaTime);
  }

  /*********************
   * CALL BACK EVENT
   *********************/
  public void PauseBtnCallback(BaseUIElement pSender)
  {
    // Ignored once the game is over. GAMING opens the pause overlay and PAUSE closes it, so this
    // button and the overlay's close button act as one toggle. Other states, such as RESUME,
    // change nothing.
    if (Core.Instance.GetState() == GameState.GAMEOVER)
      return;
    if (Core.Instance.GetState() == GameState.GAMING)
    {
      Core.Instance.SetState(GameState.PAUSE);
      _pauseLayer.SetVisible(true);
    }
    else if (Core.Instance.GetState() == GameState.PAUSE)
    {
      Core.Instance.SetState(GameState.RESUME);
      _pauseLayer.SetVisible(false);
    }
  }

  public void RetryBtnCallback(BaseUIElement pSender)
  {
    // Retry and next-stage both go through Core.NextLevel; only the flag passed differs.
    Core.Instance.NextLevel(true);
  }

  public void HomeBtnCallback(BaseUIElement pSender)
  {
    // Leaves the game by scene name; no layer or state is reset first.
    Core.Instance.GoToScene("Home");
  }

  public void StageBtnCallback(BaseUIElement pSender)
  {
    Core.Instance.GoToScene("Stage");
  }

  public void NextBtnCallback(BaseUIElement pSender)
  {
    Core.Instance.NextLevel(false);
  }

  public void MoreScoreBtnCallback(BaseUIElement pSender)
  {
    // Acts on the panel from the latest ShowWin or ShowLose call.
    if (_moreScoreLayer.IsVisible())
      _moreScoreLayer.SetVisible(false);
    else
      _moreScoreLayer.SetVisible(true);
  }

  public void ReviewCloseBtnCallback(BaseUIElement pSender)
  {
    // Both review buttons only hide the prompt and resume; ReviewBtnCallback does nothing more
    // here.
    _reviewLayer.SetVisible(false);
    Core.Instance.SetState(GameState.RESUME);
  }

  public void ReviewBtnCallback(BaseUIElement pSender)
  {
    _reviewLayer.SetVisible(false);
    Core.Instance.SetState(GameState.RESUME);
  }

  public void StoreBtnCallback(BaseUIElement pSender)
  {
    // The layer's visibility decides the direction: a hidden store pauses and opens, a shown store
    // resumes and closes.
    if (_storeLayer.IsVisible())
    {
      Core.Instance.SetState(GameState.RESUME);
      _storeLayer.SetVisible(false);
    }
    else
    {
      Core.Instance.SetState(GameState.PAUSE);
      _storeLayer.SetVisible(true);
    }
  }

  public void HintBtnCallback(BaseUIElement pSender)
  {
    // Core's hint count picks the dialog: below 1 the share dialog, otherwise the confirm dialog.
    // Each toggles on repeat calls, so the dialogs' no buttons reuse this method to close.
    if (Core.Instance.GetHint() < 1)
    {
      if (_hintShareLayer.IsVisible())
      {
        _hintShareLayer.setVisible(false);
        Core.Instance.SetState(GameState.RESUME);
      }
      else
      {
        Core.Instance.SetState(GameState.PAUSE);
        _hintShareLayer.setVisible(true);
      }
    }
    else
    {
      if (_hintConfirmLayer.IsVisible())
      {
        _hintConfirmLayer.setVisible(false);
        Core.Instance.SetState(GameState.RESUME);
      }
      else
      {
        Core.Instance.SetState(GameState.PAUSE);
        _hintConfirmLayer.setVisible(true);
      }
    }
  }

  public void HintCallback(BaseUIElement pSender)
  {
    // The first call, made from the confirm dialog, passes -1 to Core.SetHint, refreshes the label
    // from Core and opens the viewer at _hintStep. Later calls come from taps on the viewer
    // button.
    if (!_hintLayer.IsVisible())
    {
      Core.Instance.SetHint(-1);
      _hintLabel.SetText("×" + Core.Instance.GetHint());
      _hintConfirmLayer.setVisible(false);
      _hint.SetNormalImage(_hintTextures[_hintStep]);
      _hint.SetSelectedImage(_hintTextures[_hintStep]);
      _hintLayer.SetVisible(true);
    }
    else
    {
      // Steps through the sprites and wraps. With three sprites, taps go 0, 1, 2, 0.
      _hintStep++;
      if (_hintStep >= _hintTotalStep)
        _hintStep = 0;
      _hint.SetNormalImage(_hintTextures[_hintStep]);
      _hint.SetSelectedImage(_hintTextures[_hintStep]);
    }
  }

  public void HintCloseCallback(BaseUIElement pSender)
  {
    // The step resets so the next hint opens on the first sprite again.
    _hintStep = 0;
    _hintLayer.SetVisible(false);
    Core.Instance.SetState(GameState.RESUME);
    Debug.Log("hint cloase btn");
  }

  public void ShareBtnCallback(BaseUIElement pSender)
  {

    // Acts only while the share dialog is open, so the share button on the win screen does nothing
    // here. After the hint is granted, HintBtnCallback re-reads Core's count: if it is now at
    // least 1, the confirm dialog opens and the game pauses again.
    if (_hintShareLayer.IsVisible())
    {
      _hintShareLayer.SetVisible(false);
      Core.Instance.SetState(GameState.RESUME);
      Core.Instance.SetHint(1);
      _hintLabel.SetText("×" + Core.Instance.GetHint());
      HintBtnCallback(pSender);
    }
  }
}
