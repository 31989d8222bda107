/*
 * Builds the stage select screen: a header with a home button and left and right arrows, a
 * background, and a scroll view that pages horizontally. Each page of the scroll view holds a grid
 * of stages, three across and five down. Each stage appears as a cleared button with its star
 * image, an uncleared button for the next stage, or a lock image, according to the saved unlock
 * count. The arrow callbacks move the scroll view by one page, and ScrollViewDidPage sets the
 * arrows' visibility from the current page. Tapping a stage reads its number back from the button
 * label to choose the scene.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class StageUI : BaseUI
{
    private BaseUIScrollView _scrollView;
    
    /// <summary>
    /// Height kept free for the banner. It is subtracted from the scroll view's height, and half of
    /// it is added to the view's y position.
    /// </summary>
    private static float BANNER_HEIGHT = 100.0f;
    
    /// <summary>
    /// Set in Start. ScrollViewDidPage uses it to recognise the last page.
    /// </summary>
    private int _totalPage;
    
    private BaseUIButton _leftBtn, _rightBtn;

    // Use this for initialization
    public StageUI () {
        
    }

    protected void Awake()
    {
        init();
    }

    public void Start()
    {
        BaseUINode nodeHeader = BaseUIFactory.AddNode(2);
        nodeHeader.SetAlignPoint(0.5f, 1);

        BaseUITexture headerTexture = BaseUIFactory.AddTexture("Stage/obj_header_stagelist", 1);
        headerTexture.SetAnchorPoint(0.5F, 1);
        headerTexture.SetPosition(0, 0);

        nodeHeader.addChild(headerTexture);

        BaseUIButton btnHome = BaseUIFactory.AddButton("Stage/btn_home_off", "Stage/btn_home_on", 10, this, "HomeBtnCallback");
        btnHome.SetAnchorPoint(0, 1);
        btnHome.SetPosition(-320, 0);
        nodeHeader.addChild(btnHome);

        _leftBtn = BaseUIFactory.AddButton("Stage/obj_yajirusi_left", "Stage/obj_yajirusi_left", 10, this, "LeftBtnCallback");
        _leftBtn.SetAlignPoint(0.5F, 0);
        // The y is the expression used for the scroll view's position minus HEIGHT, so a change to
        // the header or banner height moves the arrows along with the view.
        _leftBtn.SetPosition(-260, (BaseUIFactory.HEIGHT - headerTexture.GetContentSize().height)/2 + BANNER_HEIGHT/2 - BaseUIFactory.HEIGHT);
        // The left arrow starts hidden because the view opens on page 0. The right arrow stays
        // visible unless there is only one page.
        _leftBtn.SetVisible(false);
        nodeHeader.addChild(_leftBtn);
        
        _rightBtn = BaseUIFactory.AddButton("Stage/obj_yajirusi", "Stage/obj_yajirusi", 10, this, "RightBtnCallback");
        _rightBtn.SetAlignPoint(0.5F, 0);
        _rightBtn.SetPosition(260, (BaseUIFactory.HEIGHT - headerTexture.GetContentSize().height)/2 + BANNER_HEIGHT/2 - BaseUIFactory.HEIGHT);
        nodeHeader.addChild(_rightBtn);

        BaseUINode nodeBg = BaseUIFactory.AddNode(0);

        BaseUITexture bg = BaseUIFactory.AddTexture("Home/bg_home", 0);
        bg.SetPosition(0, 0);
        bg.SetScale(BaseUIFactory.HEIGHT/ConstantRes.SYS_TEXTURE_BASE_HEIGHT, BaseUIFactory.HEIGHT/ConstantRes.SYS_TEXTURE_BASE_HEIGHT);
        nodeBg.addChild(bg);
        
        int totalLevel = ConstantRes.GAME_MAX_LEVEL;
        int rows = 5;
        int columns = 3;

        // Rounds up so that a partly filled last page still counts. For example, 40 levels over 15
        // per page gives 2.67, which becomes 3 pages.
        _totalPage = (int) Mathf.Ceil((float)totalLevel/(columns*rows));

        if (_totalPage < 2)
        {
            _leftBtn.SetVisible(false);
            _rightBtn.SetVisible(false);
        }

        _scrollView = BaseUIFactory.AddScrollView(1);
        // The view spans the full width and whatever height is left after the header and the
        // banner.
        _scrollView.SetViewSize(BaseUIFactory.WIDTH, BaseUIFactory.HEIGHT - headerTexture.GetContentSize().height - BANNER_HEIGHT);
        _scrollView.SetAnchorPoint(0.5F, 0.5F);
        _scrollView.SetPosition(0, (BaseUIFactory.HEIGHT - headerTexture.GetContentSize().height)/2 + BANNER_HEIGHT/2);
        // The container is one view width per page, so each snap moves exactly one grid.
        _scrollView.SetContainerSize(_scrollView.GetContentSize().width*_totalPage, _scrollView.GetContentSize().height);
        _scrollView.SetSnapPage(true, _totalPage, BaseUIScrollView.SnapDirection.Horizontal);
        _scrollView.SetSnapPageCallback(this, "ScrollViewDidPage");
        
        float offsetX = 145;
        float offsetY = 145;
        // Cells are 145 apart. The columns sit at center -145, center and center +145. The first
        // row is two cells above center, so the five rows run from +290 down to -290.
        float startX = _scrollView.GetContentSize().width/2 - offsetX;
        float startY = _scrollView.GetContentSize().height/2 + offsetY*2;

        for (int page = 0; page < _totalPage; ++ page)
        {
            for (int row = 0; row < rows; ++ row)
            {
                for (int column = 0; column < columns; ++ column)
                {
                    // The stages on a page run three across and then down a row. For example,
                    // page 1, row 2, column 1 gives 15 + 6 + 1 = 22.
                    int level = (columns*rows)*page + row * columns + column;
                    if (level >= totalLevel)
                    {
                        // This only exits the inner loop. Later rows on the last page reach
                        // this break again, because their levels are past the total as well.
                        break;
                    }

                    // The unlock count defaults to 0, so a fresh save shows stage 1 as playable
                    // and every other stage locked. Cheat mode sets it to the total, which shows
                    // every stage as cleared.
                    int unlockedLevel = DataManager.Load(ConstantRes.KEY_GAME_UNLOCK, 0);
                    if (ConstantRes.CHEAT_MODE)
                    {
                        unlockedLevel = totalLevel;
                    }

                    // Levels below the unlock count are cleared and show their saved star image,
                    // or 1 star if none is saved. The level equal to the count is the next to
                    // play, and higher levels get a lock image with no callback. For example, a
                    // count of 4 shows stages 1 to 4 cleared, stage 5 open and the rest locked.
                    if (unlockedLevel >= level)
                    {
                        BaseUIButton btnStage;
                        
                        if (unlockedLevel > level)
                        {
                            int starNum = DataManager.Load(ConstantRes.KEY_GAME_STAR + "_" + level, 1);
                            btnStage = BaseUIFactory.AddButton("Stage/btn_clear_stage_" + starNum.ToString(), "Stage/btn_clear_stage_" + starNum.ToString(), 1, this, "StageBtnCallback");
                        }else
                        {
                            btnStage = BaseUIFactory.AddButton("Stage/btn_noclear_stage", "Stage/btn_noclear_stage", 1, this, "StageBtnCallback");
                        }
                        
                        btnStage.SetAlignPoint(0, 0);
                        // Adding page times the view width places each page's grid in its own
                        // view-wide slice of the container.
                        btnStage.SetPosition(startX+offsetX*column+page*_scrollView.GetContentSize().width, startY-offsetY*row);
                        // The label shows the 1-based stage number. StageBtnCallback parses this
                        // text, so the label must hold only the number.
                        btnStage.SetLabel((level + 1).ToString(), Resources.Load<Font>("GUI/Fonts/Arial"), 2);
                        
                        BaseUILabel label = btnStage.GetLabel();
                        label.SetPosition(0,-18);
                        label.SetTextFieldSize(200, 65);
                        label.SetFontSize(54);
                        label.SetTextColor(Color.white);
                        
                        _scrollView.addChild(btnStage);
                    }else
                    {
                        BaseUITexture imgLock = BaseUIFactory.AddTexture("Stage/obj_lock", 1);
                        imgLock.SetAlignPoint(0, 0);
                        imgLock.SetPosition(startX+offsetX*column+page*_scrollView.GetContentSize().width, startY-offsetY*row);
                        
                        _scrollView.addChild(imgLock);
                    }
                }
            }
        }

        _rootUI.addChild(nodeHeader);
        _rootUI.addChild(_scrollView);
        _rootUI.addChild(nodeBg);
        
        Debug.Log("6. GameUI Start show adstir banner");
        AdsManager.Instance.ShowBanner();
    }

    
    private void OnEnable()
    {
        AudioManager.Instance.PlayBgm(ConstantRes.SOUND_BGM_HOME, true);
    }
    
    // Update is called once per frame
    public void Update () 
    {
        process(Time.deltaTime);
    }

    public void HomeBtnCallback(BaseUIElement pSender)
    {
        AudioManager.Instance.PlaySfx(ConstantRes.SOUND_SFX_BTN, 0);
        AdsManager.Instance.HideBanner();
        Core.Instance.GoToScene("Home");
    }

    /// <summary>
    /// Converts the label back to the stage number. For example, label 22 sets game level 21, which
    /// is 0-based as in Start, and loads the scene Game_22. This means each stage needs a scene
    /// named this way.
    /// </summary>
    public void StageBtnCallback(BaseUIElement pSender)
    {
        AudioManager.Instance.PlaySfx(ConstantRes.SOUND_SFX_BTN, 0);
        AdsManager.Instance.HideBanner();
        BaseUIButton btn = (BaseUIButton)pSender;

        int level = Int32.Parse(btn.GetLabel().GetText());
        Core.Instance.SetGameLevel(level - 1);
        Core.Instance.GoToScene("Game_" + level);
    }
    
    /// <summary>
    /// Steps back one page. ScrollViewDidPage hides the left arrow on page 0 and the right arrow on
    /// the last page.
    /// </summary>
    public void LeftBtnCallback(BaseUIElement pSender)
    {
        AudioManager.Instance.PlaySfx(ConstantRes.SOUND_SFX_BTN, 0);

        _scrollView.GoToPage(_scrollView.GetCurrentPage() - 1);
    }

    public void RightBtnCallback(BaseUIElement pSender)
    {
        AudioManager.Instance.PlaySfx(ConstantRes.SOUND_SFX_BTN, 0);

        _scrollView.GoToPage(_scrollView.GetCurrentPage() + 1);
    }

    /// <summary>
    /// The scroll view calls this after it snaps to a page. Page 0 hides the left arrow, the last
    /// page hides the right arrow, and any page between them shows both.
    /// </summary>
    public void ScrollViewDidPage(BaseUIElement pSender)
    {
        if (_scrollView.GetCurrentPage() == 0)
        {
            _leftBtn.SetVisible(false);
            _rightBtn.SetVisible(true);
        }else if (_scrollView.GetCurrentPage() == _totalPage - 1)
        {
            _leftBtn.SetVisible(true);
            _rightBtn.SetVisible(false);
        }else
        {
            _leftBtn.SetVisible(true);
            _rightBtn.SetVisible(true);
        }
    }
}
