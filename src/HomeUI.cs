/*
 * Builds the title screen in Start: a full-screen background, a logo and five buttons, all under
 * one node that goes into the root UI, and then turns on the ads. Each button reaches its public
 * callback below through a method-name string, so renaming a callback breaks its button. The sound
 * button is kept in a field because its callback swaps the button's images when sound is toggled.
 * Its first images come from the audio manager's current sound setting. Update passes each frame's
 * time to the base class's process.
 */
using UnityEngine;
using UnityEngine.UI;

public class HomeUI : BaseUI
{
    private BaseUIButton _soundBtn;
    
    public HomeUI()
    {
    }

    /// <summary>
    /// Unity runs Awake before Start, so init has already run when Start builds the screen and adds
    /// to _rootUI.
    /// </summary>
    void Awake()
    {
        init();
    }

    private void Start()
    {
        BaseUINode nodeBG = BaseUIFactory.AddNode(0);
        
        BaseUITexture bg = BaseUIFactory.AddTexture("Home/bg_home", 0);
        bg.SetAlignPoint(0.5F, 0.5F);
        bg.SetPosition(0, 0);
        // The background is scaled by the same factor on both axes: screen height over the
        // texture's base height. For example, a HEIGHT twice the base height doubles it.
        bg.SetScale(BaseUIFactory.HEIGHT/ConstantRes.SYS_TEXTURE_BASE_HEIGHT, BaseUIFactory.HEIGHT/ConstantRes.SYS_TEXTURE_BASE_HEIGHT);
        nodeBG.addChild(bg);
        
        BaseUITexture logo = BaseUIFactory.AddTexture("Home/obj_logo", 1);
        // The logo and all buttons use this align point, so their positions share one scale. On y,
        // the logo is at 730, play at 535, sound and share at 375, and ranking and more apps at
        // 220. Each pair sits at x -105 and 105.
        logo.SetAlignPoint(0.5F, 0);
        logo.SetPosition(0, 730);
        nodeBG.addChild(logo);
        
        BaseUIButton btnPlay = BaseUIFactory.AddButton("Home/btn_play_off", "Home/btn_play_on", 10, this, "PlayBtnCallback");
        btnPlay.SetAlignPoint(0.5F, 0);
        btnPlay.SetPosition(0, 535);
        nodeBG.addChild(btnPlay);

        string sound = "btn_icon_sound";

        // Picks the icon from the stored sound setting. SoundBtnCallback switches between the same
        // two base names, so the icon matches the state.
        if (!AudioManager.Instance.GetSound()) {
            sound = "btn_icon_soundoff";
        }
        
        _soundBtn = BaseUIFactory.AddButton("Home/"+sound+"_off", "Home/"+sound+"_on", 10, this, "SoundBtnCallback");
        _soundBtn.SetAlignPoint(0.5F, 0);
        _soundBtn.SetPosition(-105, 375);
        nodeBG.addChild(_soundBtn);
        
        BaseUIButton btnShare = BaseUIFactory.AddButton("Home/btn_icon_share_off", "Home/btn_icon_share_on", 10, this, "ShareBtnCallback");
        btnShare.SetAlignPoint(0.5F, 0);
        btnShare.SetPosition(105, 375);
        nodeBG.addChild(btnShare);
        
        BaseUIButton btnRanking = BaseUIFactory.AddButton("Home/btn_icon_ranking_off", "Home/btn_icon_ranking_on", 10, this, "RankingBtnCallback");
        btnRanking.SetAlignPoint(0.5F, 0);
        btnRanking.SetPosition(-105, 220);
        nodeBG.addChild(btnRanking);

        BaseUIButton btnMoreApp = BaseUIFactory.AddButton("Home/btn_icon_moreapps_off", "Home/btn_icon_moreapps_on", 10, this, "MoreappBtnCallback");
        btnMoreApp.SetAlignPoint(0.5F, 0);
        btnMoreApp.SetPosition(105, 220);
        nodeBG.addChild(btnMoreApp);
        
        _rootUI.addChild(nodeBG);
        
        // PlayBtnCallback hides the web view icon and banner shown here again before it leaves for
        // the stage screen.
        AdsManager.Instance.ShowWebViewIcon();
        AdsManager.Instance.ShowBanner();
		AdsManager.Instance.SetShowHouseAds(true);
		AdsManager.Instance.SetShowDialogAds(true);
    }

    private void OnEnable()
    {
        AudioManager.Instance.PlayBgm(ConstantRes.SOUND_BGM_HOME, true);
    }

    /// <summary>
    /// Hides the ad views shown in Start, then switches to the scene named Stage.
    /// </summary>
    public void PlayBtnCallback(BaseUIElement pSender)
    {
        AudioManager.Instance.PlaySfx(ConstantRes.SOUND_SFX_BTN, 0);
        AdsManager.Instance.HideWebViewIcon();
        AdsManager.Instance.HideBanner();
		Core.Instance.GoToScene ("Stage");
    }

    /// <summary>
    /// Turning sound off stops every sound and then saves the setting. Turning it on saves the
    /// setting and restarts the home music. Each branch swaps both button images to match the new
    /// state. The click effect plays last, after the new setting is in place.
    /// </summary>
    public void SoundBtnCallback(BaseUIElement pSender)
    {
        if (AudioManager.Instance.GetSound())
        {
            AudioManager.Instance.StopAllSounds();
            AudioManager.Instance.SetSound(false);
            
            _soundBtn.SetNormalImage("GUI/Sprites/Home/", "btn_icon_soundoff_off");
            _soundBtn.SetSelectedImage("GUI/Sprites/Home/", "btn_icon_soundoff_on");
        }else {
            AudioManager.Instance.SetSound(true);
            AudioManager.Instance.PlayBgm(ConstantRes.SOUND_BGM_HOME, true);
            
            _soundBtn.SetNormalImage("GUI/Sprites/Home/", "btn_icon_sound_off");
            _soundBtn.SetSelectedImage("GUI/Sprites/Home/", "btn_icon_sound_on");
        }
        
        AudioManager.Instance.PlaySfx(ConstantRes.SOUND_SFX_BTN, 0);
    }

    /// <summary>
    /// Sets the share title, message, link and image, then opens sharing with them.
    /// </summary>
    public void ShareBtnCallback(BaseUIElement pSender)
    {
        AudioManager.Instance.PlaySfx(ConstantRes.SOUND_SFX_BTN, 0);
        CommonFunction.SetGameShareInfo("G", "シンプルだけど難しい…！物理パズル「G」を今やってるよ", "http://links.example/r/g/a/", "http://images.example/g/playstore_img.png");
        CommonFunction.ShowGameShare();
    }

    /// <summary>
    /// If the player is not logged in, a tap only starts login and returns. A later tap, once
    /// logged in, opens the leaderboard.
    /// </summary>
    public void RankingBtnCallback(BaseUIElement pSender)
    {
        AudioManager.Instance.PlaySfx(ConstantRes.SOUND_SFX_BTN, 0);
        if(!GameCenterManager.Instance.getIsLogin())
        {
            GameCenterManager.Instance.Login();
            Debug.Log("Login");
            
            return;
        }        
        
        Debug.Log("Show LB " + Core.Instance.GetGooglePlayLogin());
        GameCenterManager.Instance.showLeaderBoard();
    }    

    /// <summary>
    /// Opens the preloaded page when one is ready. Otherwise it appends a language code to the base
    /// address: ja when the game language is Japanese, en for any other. It then adds os and the
    /// app's bundle id, and opens the result.
    /// </summary>
    public void MoreappBtnCallback(BaseUIElement pSender)
    {
        AudioManager.Instance.PlaySfx(ConstantRes.SOUND_SFX_BTN, 0);
        
        if (CommonFunction.IsUrlPreLoaded()) {
			CommonFunction.ShowPreLoadedUrl();
        } else {
    		string URL = ConstantRes.ADS_MOREAPP;
    		if (Core.Instance.GetLanguage() == ConstantRes.SYS_LANG_JAP) {
    			URL = URL + "l=ja&os=android&pn=" + CommonFunction.GetBundleIdentifier();
    		} else {
    			URL = URL + "l=en&os=android&pn=" + CommonFunction.GetBundleIdentifier();
    		}
    
    		Debug.Log("Moreapp: " + URL);
    		CommonFunction.OpenUrl(URL, true);
        }
    }
    

    // Update is called once per frame
    void Update () {
        // Passes the seconds since the last frame to the base UI's process.
        process(Time.deltaTime);
    }

}
