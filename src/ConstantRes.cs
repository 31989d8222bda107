/*
 * Holds the game's shared settings: ad and service ids, storage keys, sound clip names, tags,
 * layers, numbered type codes and per-level tables. Core reads many of them at startup, for
 * example the sound names it loads from the Sounds folder and the language codes GetLanguage
 * returns. Fields marked const are compile-time values usable in switch cases, while the static
 * ones are plain fields that code could reassign at run time. The three level tables each hold
 * GAME_MAX_LEVEL entries, indexed by the zero-based level Core keeps.
 */
using UnityEngine;

public static class ConstantRes
{
    public static string ENCRYPTION_ID = "YOUR_ENCRYPTION_ID";

    // Debu mode
    public static bool CHEAT_MODE = false;
    public static bool HINT_MODE = false;

    // =======================================================
    // language define
    // =======================================================
    public static int SYS_LANG_ENG = 0;
    /// <summary>
    /// Core.GetLanguage returns this value when the system language is Japanese and SYS_LANG_ENG
    /// (0) for every other language; Core.Init uses the result to choose which ad SDKs to start.
    /// </summary>
    public static int SYS_LANG_JAP = 1;

    // UI project BASE HEIGHT
    public static float SYS_TEXTURE_BASE_HEIGHT = 1024.0f;

    // APP ID
    public static string APP_ID = "YOUR_APP_ID";

    // Hint URL
    public static string HINT_URL = "http://hints.example/g/hints.php?w=%d&h=%d&s=%d";

    // Ads
    public static string ADS_ADDASH_ID = "YOUR_ADDASH_ID";
    public static string ADS_ADDASH_KEY = "YOUR_ADDASH_KEY";

    /// <summary>
    /// Core appends the language, platform and bundle identifier as query parameters, so this value
    /// must keep ending in a question mark.
    /// </summary>
    public static string ADS_MOREAPP = "http://apps.example/app/apps2.php?";

    public static string ADS_ADMOB_BANNER_KEY = "YOUR_ADMOB_BANNER_KEY";

    public static int ADS_ADSTIR_ID_BANNER = 1;
    public static int ADS_ADSTIR_ID_IAB = 2;

    public static string ADS_ADFURIKUN_ICON = "http://apps.example/ad/ios/g/ad.php";
    public static string ADS_ADFURIKUN_INTERS = "YOUR_ADFURIKUN_INTERSTITIAL_ID";

    public static string ADS_NEND_INTERS_KEY = "YOUR_NEND_INTERSTITIAL_KEY";
    public static string ADS_NEND_INTERS_ID = "YOUR_NEND_INTERSTITIAL_ID";

    public static string ADS_PLAYHAVEN_TOKEN = "YOUR_PLAYHAVEN_TOKEN";
    public static string ADS_PLAYHAVEN_SECRET = "YOUR_PLAYHAVEN_SECRET";
    public static string ADS_PLAYHAVEN_INTERS = "gads";

    public static string ADS_ADSTIR_KEY = "YOUR_ADSTIR_MEDIA_KEY";

    /// <summary>
    /// These three go to AdColony.Configure in Core.Init; the zone id is passed as the only element
    /// of a string array.
    /// </summary>
    public static string ADS_COLONY_VER_STORE = "version:1.0,store:google";
    public static string ADS_COLONY_APPID = "YOUR_ADCOLONY_APP_ID";
    public static string ADS_COLONY_ZONEID = "YOUR_ADCOLONY_ZONE_ID";

    /// <summary>
    /// Passed to Advertisement.Initialize with test mode off, and only on platforms where Unity Ads
    /// reports support.
    /// </summary>
    public static string ADS_UNITY_APPID = "YOUR_UNITY_ADS_GAME_ID";
    public static string ADS_UNITY_ZONEID = "rewardedVideoZone";

    // game center
    public static string LEADERBOARD_ID = "YOUR_LEADERBOARD_ID";

    // IAP ID
    public static string IAP_NORMAL_BALL = "gitem001";

    // sound resoures
    public static string SOUND_BGM_HOME = "MIX1-140";
    /// <summary>
    /// Clip names loaded by Core.Awake from the Sounds resource folder; the hint music goes through
    /// LoadBgmSpAudioClip rather than LoadAudioClip.
    /// </summary>
    public static string SOUND_BGM_GAME = "431-05";
    public static string SOUND_BGM_HINT = "SC-7413";

    public static string SOUND_SFX_BTN = "S371-087";
    public static string SOUND_SFX_BALL_LAUNCH = "S081-0608";
    public static string SOUND_SFX_EXPLODE = "S231-11";
    public static string SOUND_SFX_EXTRABALL = "S371-148";
    public static string SOUND_SFX_BALL_X_BLOCK = "S121-0507";
    public static string SOUND_SFX_BLOCK_X_BLOCK = "S101-0504";
    public static string SOUND_SFX_BOARD_X_BOARD = "S232-56";
    /// <summary>
    /// Loaded through LoadSfxSpAudioClip, unlike the other effects here, which use LoadAudioClip.
    /// </summary>
    public static string SOUND_SFX_GAUGE = "SC-6056";
    public static string SOUND_SFX_STAR = "S321-0811";
    public static string SOUND_SFX_BALL_X_SWING = "metal1";

    /// <summary>
    /// Storage keys for DataManager; Core reads KEY_GAME_HINT (default 3) and KEY_GOOGLE_PLAY_LOGIN
    /// (default false) in Awake and saves them again whenever they change.
    /// </summary>
    public static string KEY_TUTORIAL = "KEY_TUTORIAL";
    public static string KEY_REVIEW = "KEY_REVIEW";
    public static string KEY_CLEAR_REVIEW = "KEY_CLEAR_REVIEW";
    public static string KEY_GAME_UNLOCK = "KEY_GAME_UNLOCK";
    public static string KEY_GAME_STAR = "KEY_GAME_STAR";
    public static string KEY_GAME_TOTALSTAR = "KEY_GAME_TOTALSTAR";
    public static string KEY_GAME_SCORE = "KEY_GAME_SCORE";
    public static string KEY_GAME_HINT = "KEY_GAME_HINT";
    public static string KEY_ITEM = "KEY_ITEM";
    public static string KEY_GOOGLE_PLAY_LOGIN = "KEY_GOOGLE_PLAY_LOGIN";
    public static string KEY_ADS_TIMES = "KEY_ADS_TIMES";

    // const defines in game
    public static float RAY_CAST_DISTANCE     = 100.0f;
    /// <summary>
    /// Core.NextLevel moves the zero-based level up to GAME_MAX_LEVEL - 1 (49) and then wraps back
    /// to 0, so this value also fixes the length of the three level tables below.
    /// </summary>
    public const int  GAME_MAX_LEVEL        = 50;
    public const int  GAME_DEAD_Y           = 1;

    public static string TAG_GROUND          = "Ground";
    public static string TAG_BULLET          = "Bullet";
    public static string TAG_TARGET          = "Target";
    public static string TAG_OBSTACLE_NORMAL = "ObstacleNormal";
    public static string TAG_OBSTACLE_BOARD  = "ObstacleBoard";

    public static int LAYER_PANEL_RAYCAST    = 8;
    public static int LAYER_SHOOT_RAYCAST    = 9;

    /// <summary>
    /// Bullet type codes run from 0 to BULLET_TOTAL - 1, so a new type needs the next code and a
    /// larger total.
    /// </summary>
    public const int    BULLET_TOTAL        = 5;
    public const int    BULLET_NORMAL       = 0;
    public const int    BULLET_EXPLOSIVE    = 1;
    public const int    BULLET_HEAVY        = 2;
    public const int    BULLET_SHOTGUN      = 3;
    public const int    BULLET_BLISTER      = 4;

    /// <summary>
    /// Target codes run 0 to 5 with TARGET_TOTAL as the count; the cargo and collect groups below
    /// follow the same code-plus-total pattern.
    /// </summary>
    public const int    TARGET_TOTAL        = 6;
    public const int    TARGET_NORMAL       = 0;
    public const int    TARGET_EXPLOSIVE    = 1;
    public const int    TARGET_BULLET       = 2;
    public const int    TARGET_CREW         = 3;
    public const int    TARGET_ENERMY       = 4;
    public const int    TARGET_COLLECT      = 5;

    public const int    CARGO_CONTAINER_TOTAL = 2;
    public const int    CARGO_CONTAINER_BOX   = 0;
    public const int    CARGO_CONTAINER_BARREL= 1;

    public const int    COLLECT_TOTAL       = 2;
    public const int    COLLECT_COIN        = 0;
    public const int    COLLECT_GEM         = 1;

    public const int    COLLECT_CONTAINER_TOTAL = 2;
    public const int    COLLECT_CONTAINER_GOLD  = 0;
    public const int    COLLECT_CONTAINER_SILVER= 1;

    /// <summary>
    /// True only at index 0, so of the 50 levels just the first is flagged for the tutorial.
    /// </summary>
    public static bool[] LEVEL_TUTORIAL = 
    {
        true,false,false,false,false,false,false,false,false,false,
        false,false,false,false,false,false,false,false,false,false,
        false,false,false,false,false,false,false,false,false,false,
        false,false,false,false,false,false,false,false,false,false,
        false,false,false,false,false,false,false,false,false,false,
    };

    /// <summary>
    /// Per-level values indexed by the zero-based level; every entry is 10 except index 17, which
    /// is 12 (scene Game_18).
    /// </summary>
    public static int[] LEVEL_TIMER =
    {
        10,10,10,10,10,10,10,10,10,10,
        10,10,10,10,10,10,10,12,10,10,
        10,10,10,10,10,10,10,10,10,10,
        10,10,10,10,10,10,10,10,10,10,
        10,10,10,10,10,10,10,10,10,10,      
    };

    /// <summary>
    /// A 50 by 2 table with one row per zero-based level, each row holding the same two scores,
    /// 1200 then 1800.
    /// </summary>
    public static int[,] STAR_SCORE =
    {
        {1200, 1800},{1200, 1800},{1200, 1800},{1200, 1800},{1200, 1800},
        {1200, 1800},{1200, 1800},{1200, 1800},{1200, 1800},{1200, 1800},
        {1200, 1800},{1200, 1800},{1200, 1800},{1200, 1800},{1200, 1800},
        {1200, 1800},{1200, 1800},{1200, 1800},{1200, 1800},{1200, 1800},
        {1200, 1800},{1200, 1800},{1200, 1800},{1200, 1800},{1200, 1800},
        {1200, 1800},{1200, 1800},{1200, 1800},{1200, 1800},{1200, 1800},
        {1200, 1800},{1200, 1800},{1200, 1800},{1200, 1800},{1200, 1800},
        {1200, 1800},{1200, 1800},{1200, 1800},{1200, 1800},{1200, 1800},
        {1200, 1800},{1200, 1800},{1200, 1800},{1200, 1800},{1200, 1800},
        {1200, 1800},{1200, 1800},{1200, 1800},{1200, 1800},{1200, 1800}, 
    };
}
