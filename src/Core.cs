/*
 * Keeps one long-lived game controller across scenes: it holds the current level, game state, hint
 * count, language and login flag, and it starts the audio, web view, login and ad services.
 * Instance finds an existing Core or builds one from a prefab, and Awake on the first Core loads
 * every sound clip. BootStrap calls Init once after that. From then on, scene changes pass through
 * GoToScene, which stores the target name for the Loading scene to read back through LoadScene.
 * Update forwards each frame to the web view back-button handling and to the ads manager.
 */
using UnityEngine;

public class Core : MonoBehaviour 
{
    public static Core Instance
    {
        get 
        {
            if (_instance == null)
            {
                // FindObjectOfType picks up a Core already placed in a scene before any prefab is
                // built.
                _instance = FindObjectOfType( typeof(Core) ) as Core;
            }

            if (_instance == null)
            {
                Debug.Log("Could not locate an GameCore object. GameCore will generated automaticly.");

                GameObject prefab = Resources.Load("Prefabs/Core") as GameObject;
                // Instantiate runs the new Core's Awake at once, and Awake already sets _instance
                // to this same component; the GetComponent below then assigns it again.
                GameObject go = Instantiate(prefab) as GameObject;

                // Keeps the object alive across LoadLevel calls, so its state survives the moves
                // from Home to Loading to each Game scene.
                DontDestroyOnLoad(go);

                if (go.GetComponent<Core>() != null)
                {
                    _instance = go.GetComponent<Core>();
                }
                else
                {
                    // If the prefab has no Core component, _instance stays null and the getter
                    // returns null.
                    Debug.Log("Error to get GameCore component.");
                }
            }

            return _instance;
        }
    }

    private GameState _gameState;
    private GameState _gameLastState;
    private string   _loadScene;

    private int    _gameLevel;
    private int    _sysLangID;
    private int    _hint;
    private bool   _reviewed;
    private bool   _googlePlayLogin;

    private static Core _instance = null;

    private void Awake()
    {
        // Any Core that wakes after the first one returns here without resetting fields or loading
        // audio.
        if (_instance)
        {
            return;
        }
            
        _instance = this;

        _gameLevel       = 0;
        // -1 marks the language as not yet read; GetLanguage fills it in on its first call.
        _sysLangID       = -1;
        // Starts at 3 hints when none were saved.
        _hint            = DataManager.Load(ConstantRes.KEY_GAME_HINT, 3);
        _googlePlayLogin = DataManager.Load(ConstantRes.KEY_GOOGLE_PLAY_LOGIN, false);

        AudioManager.Instance.LoadAudioClip("Sounds/",ConstantRes.SOUND_BGM_HOME);
        AudioManager.Instance.LoadAudioClip("Sounds/",ConstantRes.SOUND_BGM_GAME);
        AudioManager.Instance.LoadBgmSpAudioClip("Sounds/", ConstantRes.SOUND_BGM_HINT);

        AudioManager.Instance.LoadAudioClip("Sounds/",ConstantRes.SOUND_SFX_BTN);
        AudioManager.Instance.LoadAudioClip("Sounds/",ConstantRes.SOUND_SFX_BALL_LAUNCH);
        AudioManager.Instance.LoadAudioClip("Sounds/",ConstantRes.SOUND_SFX_EXPLODE);
        AudioManager.Instance.LoadAudioClip("Sounds/",ConstantRes.SOUND_SFX_EXTRABALL);
        AudioManager.Instance.LoadAudioClip("Sounds/",ConstantRes.SOUND_SFX_BALL_X_BLOCK);
        AudioManager.Instance.LoadAudioClip("Sounds/",ConstantRes.SOUND_SFX_BLOCK_X_BLOCK);
        AudioManager.Instance.LoadAudioClip("Sounds/",ConstantRes.SOUND_SFX_BOARD_X_BOARD);
        AudioManager.Instance.LoadAudioClip("Sounds/",ConstantRes.SOUND_SFX_STAR);
        AudioManager.Instance.LoadAudioClip("Sounds/",ConstantRes.SOUND_SFX_BALL_X_SWING);
        AudioManager.Instance.LoadSfxSpAudioClip("Sounds/",ConstantRes.SOUND_SFX_GAUGE);
    }

    public void Init()
    {
        // common function
        CommonFunction.Init();
        CommonFunction.InitWebView();

        // web view icon
        AdsManager.Instance.InitWebViewIcon();
        AdsManager.Instance.SetWebViewIconPosition(AdsPosition.TOP);

        // hint url
        CommonFunction.InitWebViewTube(ConstantRes.HINT_URL);

        // preload more app url
        string moreApp = ConstantRes.ADS_MOREAPP;
        // Example: on a Japanese system the URL becomes the base plus l=ja&os=android&pn= and the
        // bundle identifier; any other language uses l=en instead.
        if (Instance.GetLanguage() == ConstantRes.SYS_LANG_JAP)
        {
            moreApp = moreApp + "l=ja&os=android&pn=" + CommonFunction.GetBundleIdentifier();
        }
        else
        {
            moreApp = moreApp + "l=en&os=android&pn=" + CommonFunction.GetBundleIdentifier();
        }
        Debug.Log("Moreapp: " + moreApp);
        CommonFunction.PreLoadUrl(moreApp);

        // game center
        GameCenterManager.Instance.SetLeaderBorad(ConstantRes.LEADERBOARD_ID);

        // login only when player login before
        if (_googlePlayLogin)
        {
            Debug.Log("Really _googlePlayLogin");
            GameCenterManager.Instance.Login();
        }

        // app login 
        AppLogin.Instance.Login();

        // SDK init
        if (GetLanguage() == ConstantRes.SYS_LANG_JAP)
        {
            // Japanese systems get the Adstir banner and the Adfurikun interstitial, while all
            // others get a bottom AdMob banner and Playhaven; the same language split decides the
            // Playhaven call in OnApplicationPause.
            AdsManager.Instance.InitAdstirBanner();
            AdsManager.Instance.InitAdfurikunInterstitial(ConstantRes.ADS_ADFURIKUN_INTERS);
        }
        else
        {
            AdsManager.Instance.InitAdmobBanner(ConstantRes.ADS_ADMOB_BANNER_KEY, AdsPosition.BOTTOM);
            AdsManager.Instance.InitPlayhaven(ConstantRes.ADS_PLAYHAVEN_TOKEN, ConstantRes.ADS_PLAYHAVEN_SECRET);
        }

        // unity ads
        if (UnityEngine.Advertisements.Advertisement.isSupported)
        {
            UnityEngine.Advertisements.Advertisement.Initialize(ConstantRes.ADS_UNITY_APPID, false);
        }
        else
        {
            Debug.Log("Platform not supported by Unity Ads.");
        }
        
        // colony
        AdColony.Configure (ConstantRes.ADS_COLONY_VER_STORE, ConstantRes.ADS_COLONY_APPID, new string[] {ConstantRes.ADS_COLONY_ZONEID});

        Debug.Log("Core inited!");
    }

    private void OnApplicationPause(bool pauseStatus)
    {
        // pauseStatus false means the app has returned to the foreground, so login runs again on
        // every resume.
        if (pauseStatus == false) 
        {
            AppLogin.Instance.Login();

            if (GetLanguage() != ConstantRes.SYS_LANG_JAP)
            {
                Playhaven.requestAppOpen();
            }
        }
    }

    /// <summary>
    /// Clearing _instance lets the getter search or build again if anything asks for Core during
    /// shutdown.
    /// </summary>
    private void OnApplicationQuit()
    {
        // destroy core
        _instance = null;

        // destory common funtion
        CommonFunction.OnApplicationQuit();
    }

    public int GetLanguage()
    {
        if (_sysLangID == -1)
        {
            // Read once and cached; only Awake resets _sysLangID, so a later change to the system
            // language is not picked up.
            string systemLanguage = Application.systemLanguage.ToString();

            if (systemLanguage.CompareTo("Japanese") == 0)
            {
                _sysLangID = ConstantRes.SYS_LANG_JAP;
            }
            else
            {
                _sysLangID = ConstantRes.SYS_LANG_ENG;
            }
        }

        return _sysLangID;
    }

    public void SetGameLevel(int pLevel)
    {
        _gameLevel = pLevel;
    }
    
    public int GetGameLevel()
    {
        return _gameLevel;
    }

    public void GoToScene(string pScene)
    {
        Debug.Log("Go to " + pScene + " scene");

        // loading scene
        _loadScene = pScene;
        Application.LoadLevel("Loading");
    }

    public string LoadScene()
    {
        return _loadScene;
    }

    public void SetHint(int pValue)
    {
        // Only the upper end is capped: with 9 hints, SetHint(3) gives 12, which is clamped to 10,
        // and 10 is saved.
        _hint += pValue;

        if (_hint > 10)
        {
            _hint = 10;
        }

        DataManager.Save(ConstantRes.KEY_GAME_HINT, _hint);
    }

    public int GetHint( )
    {
        return _hint;
    }

    public void SetState(GameState pState)
    {
        // A value with no case here leaves the state unchanged.
        switch(pState)
        {
            case GameState.HOME:
                 _gameState = GameState.HOME;
                 break;
            case GameState.STAGEMENU:
                 _gameState = GameState.STAGEMENU;
                 break;
            case GameState.GAMING:
                 _gameState = GameState.GAMING;
                 break;
            case GameState.PAUSE:
                 // PAUSE stores the state it interrupts and RESUME puts it back, so GAMING, PAUSE,
                 // RESUME ends in GAMING; a second PAUSE before RESUME overwrites the saved state
                 // with PAUSE.
                 _gameLastState = _gameState;
                 Debug.Log("PAUSE - " + _gameLastState.ToString());
                 _gameState = GameState.PAUSE;
                 break;
            case GameState.RESUME:
                 Debug.Log("RESUME - " + _gameLastState.ToString());
                 _gameState = _gameLastState;
                 break;
            case GameState.GAMEOVER:
                 _gameState = GameState.GAMEOVER;
                 break;
            case GameState.RESULT:
                 _gameState = GameState.RESULT;
                 break;
            case GameState.DEFAULT:
                 _gameState = GameState.DEFAULT;
                 break;
        }
    }
    
    public GameState GetState()
    {
        return _gameState;
    }

    public bool TimePause()
    {
        return (_gameState == GameState.PAUSE);
    }

    public void NextLevel(bool pRetry = false)
    {
        if (pRetry)
        {
            // _gameLevel is zero-based while scene names start at 1, so level 0 loads Game_1.
            Instance.GoToScene("Game_" + (_gameLevel + 1));
            Debug.Log("Reload current level " + (_gameLevel + 1) + " !");
        }
        else
        {
            // Example: at level 48 the level moves to 49 and Game_50 loads; at level 49 it wraps
            // to 0 and Game_1 loads.
            if (_gameLevel < ConstantRes.GAME_MAX_LEVEL - 1)
            {
                _gameLevel++;
                Instance.GoToScene("Game_" + (_gameLevel + 1));
            }
            else
            {
                _gameLevel = 0;
                Instance.GoToScene("Game_1");
            }
            Debug.Log("Go to next level " + (_gameLevel + 1) + " !");
        }
    }

    public void SetReview(bool pReview)
    {
        // Kept only in memory, unlike the login flag, so it starts as false each time Core is
        // created.
        _reviewed = pReview;
    }

    public bool GetReview()
    {
        return _reviewed;
    }

    public void SetGooglePlayLogin(bool pLogin)
    {
        _googlePlayLogin = pLogin;
        // Saved so that the next Init logs in to the game center only if this flag was true.
        DataManager.Save(ConstantRes.KEY_GOOGLE_PLAY_LOGIN, _googlePlayLogin);
    }

    public bool GetGooglePlayLogin()
    {
        return _googlePlayLogin;
    }

    private void Update()
    {
        CommonFunction.HandleWebViewBackButton();

        AdsManager.Instance.Process(Time.deltaTime);
    }
}
