/*
 * Forwards game calls to static methods of an Android Java class, which the static constructor
 * looks up once together with the current Unity activity. Each public method names a Java method
 * and passes its arguments through the private CallMethod, CallBoolMethod or CallStringMethod
 * helpers. These skip the call while the class reference is null and return false or null. Init
 * must run before the other features, since it first hands the activity to the Java side.
 * HandleWebViewBackButton maps the back key onto the state of the web view and the tube web view.
 */
using UnityEngine;

public class CommonFunction
{
    // Java class
    private static AndroidJavaObject myCommonFunctionJavaClass;
    
    // Android application context
    private static AndroidJavaObject myActivityContext;
    
    /// <summary>
    /// Runs on first use of any member of the class; the using block releases only the UnityPlayer
    /// class reference, not the activity object taken from it.
    /// </summary>
    static CommonFunction()
    {
        using(AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            myActivityContext = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        }
        
        // Held until Dispose; every helper calls static methods on it by name.
        myCommonFunctionJavaClass = new AndroidJavaClass("com.jalnotia.gameengine.CommonFunction");
    }
    
    /*
     * some special handler to deal with webview
     */
    public static void HandleWebViewBackButton()
    {
        // GetKeyDown is true only in the frame the key went down, so this must be called from an
        // Update each frame; on Android the back button arrives as KeyCode.Escape.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // The plain web view takes priority: back first steps through its history and hides it
            // only when no history remains, and the tube web view is handled only while the plain
            // one is hidden.
            if (IsWebViewVisible())
            {
                if (CanWebViewGoBack())
                {
                    SetWebViewgoBack();
                }
                else
                {
                    HideWebView();
                }
            }
            else if (IsWebViewTubeVisible())
            {
                ShowWebViewTubeClose();
            }
        }
    }
    
    /// <summary>
    /// Releases the Java-side references taken by the static constructor; call it once, when no
    /// further Java calls will be made.
    /// </summary>
    public static void Dispose()
    {
        if (myActivityContext != null)
        {
            myActivityContext.Dispose();
        }
        
        if (myCommonFunctionJavaClass != null)
        {
            myCommonFunctionJavaClass.Dispose();
        }
    }
    
    public static void Init()
    {
        // Order matters: init receives the activity context before initGameShare or any other Java
        // call runs.
        CallMethod("init", myActivityContext);
        CallMethod("initGameShare");
    }
    
    public static string GetBundleIdentifier()
    {
        return CallStringMethod("getBundleIdentifier");
    }
    
    public static string GetBundleVersion()
    {
        return CallStringMethod("getBundleVersion");
    }
    
    public static bool IsAppInstalled(string pAppName)
    {
        return CallBoolMethod("isAppInstalled", pAppName);
    }
    
    public static void RateApp()
    {
        CallMethod("rateApp");
    }
    
    public static void SetGameShareInfo(string title, string desc, string url, string image)
    {
        CallMethod("setGameShareInfo", title, desc, url, image);
    }
    
    public static void ShowGameShareTwitter()
    {
        CallMethod("showGameShareTwitter");
    }
    
    public static void ShowGameShare()
    {
        CallMethod("showGameShare");
    }
    
    // webview
    public static void InitWebView()
    {
        CallMethod("initWebView");
    }
    
    public static void HideWebView()
    {
        CallMethod("hideWebView");
    }
    
    public static bool IsWebViewVisible()
    {
        return CallBoolMethod("isWebViewVisible");
    }
    
    public static void OpenUrl(string pUrl, bool pInAppBrowser)
    {
        // Arguments are boxed into object[], so the Java method must accept matching Java types,
        // here a String and a boolean.
        CallMethod("openUrl", pUrl, pInAppBrowser);
    }
    
    public static void PreLoadUrl(string pUrl)
    {
        CallMethod("preLoadUrl", pUrl);
    }
    
    public static bool IsUrlPreLoaded()
    {
        return CallBoolMethod("isUrlPreLoaded");
    }
    
    public static void ShowPreLoadedUrl()
    {
        CallMethod("showPreLoadedUrl");
    }
    
    public static bool CanWebViewGoBack()
    {
        return CallBoolMethod("canWebViewGoBack");
    }
    
    public static void SetWebViewgoBack()
    {
        CallMethod("setWebViewgoBack");
    }
    
    // webview tube
    public static void InitWebViewTube(string pUrl)
    {
        CallMethod("initWebViewTube", pUrl);
    }
    
    public static void ShowWebViewTube(int pVid)
    {
        CallMethod("showWebViewTube", pVid);
    }
    
    public static void HideWebViewTube()
    {
        CallMethod("hideWebViewTube");
    }
    
    public static bool IsWebViewTubeVisible()
    {
        return CallBoolMethod("isWebViewTubeVisible");
    }
    
    public static void ShowWebViewTubeClose()
    {
        CallMethod("showWebViewTubeClose");
    }
    
    // webview icon
    public static void InitWebViewIcon()
    {
        CallMethod("initWebViewIcon");
    }
    
    public static void ShowWebViewIcon()
    {
        CallMethod("showWebViewIcon");
    }
    
    public static void HideWebViewIcon()
    {
        CallMethod("hideWebViewIcon");
    }
    
    public static void SetWebViewIconGravity(int pGravity)
    {
        CallMethod("setWebViewGravity", pGravity);
    }
    
    /*
     * webview ads
     */
    public static void InitWebViewAds(string pUrl, float pAdsWidth, float pAdsHeight, float pScreenWidth, float pScreenHeight)
    {
        // The five values go across in this order, a String and then four floats, and the Java
        // method is looked up by this argument shape.
        CallMethod("initWebViewAds", pUrl, pAdsWidth, pAdsHeight, pScreenWidth, pScreenHeight);
    }
    
    public static void ShowWebViewAds()
    {
        CallMethod("showWebViewAds");
    }
    
    public static void HideWebViewAds()
    {
        CallMethod("hideWebViewAds");
    }
    
    public static void SetWebViewAdsGravity(int pGravity)
    {
        CallMethod("setWebViewAdsGravity", pGravity);
    }
    
    public static void SetWebViewAdsPosition(float pX, float pY)
    {
        CallMethod("setWebViewAdsPosition", pX, pY);
    }
    
    /*
     * interstitial ads
     */
    // nend ads
    public static void InitNendInterstitial(string pApiKey, string pSpotId)
    {
        
    }
    
    public static void ShowNendInterstitial()
    {
        
    }
    
    /*
     * dialog ads
     */
    public static void ShowDialogAds(string pTitle, string pDesc, string pCancel, string pInstall, string pUrl)
    {
        CallMethod("showDialogAds", pTitle, pDesc, pCancel, pInstall, pUrl);
    }
    
    public static void ShowNoVideoAdsDialog()
    {
        CallMethod("showNoVideoAdsDialog");
    }
    
    // adfurikun interstitial
    public static void InitAdfurikunInterstitial(string pId)
    {
        CallMethod("initAdfurikunInterstitial", pId);
    }

    public static void ShowAdfurikunInterstitial()
    {
        CallMethod("showAdfurikunInterstitial");
    }
    
    public static void OnApplicationQuit()
    {

    }
    
    /*
     * Internal operations
     */
    
    private static void CallMethod(string methodName)
    {
        // Calls without extra arguments bind to this overload instead of passing an empty
        // object[]; both overloads do nothing while the class reference is null.
        if (myCommonFunctionJavaClass != null)
        {
            myCommonFunctionJavaClass.CallStatic(methodName);
        }
    }
    
    private static void CallMethod(string methodName, params object[] args)
    {
        if (myCommonFunctionJavaClass != null)
        {
            myCommonFunctionJavaClass.CallStatic(methodName, args);
        }
    }
    
    /// <summary>
    /// Returns false when the class is missing, so HandleWebViewBackButton treats that as not
    /// visible and unable to go back.
    /// </summary>
    private static bool CallBoolMethod(string methodName)
    {
        if (myCommonFunctionJavaClass != null)
        {
            return myCommonFunctionJavaClass.CallStatic<bool>(methodName);
        }
        
        return false;
    }
    
    private static bool CallBoolMethod(string methodName, params object[] args)
    {
        if (myCommonFunctionJavaClass != null)
        {
            return myCommonFunctionJavaClass.CallStatic<bool>(methodName, args);
        }
        
        return false;
    }
    
    /// <summary>
    /// Returns null rather than an empty string when the class is missing, so callers of
    /// GetBundleIdentifier and GetBundleVersion must allow for null.
    /// </summary>
    private static string CallStringMethod(string methodName)
    {
        if (myCommonFunctionJavaClass != null)
        {
            return myCommonFunctionJavaClass.CallStatic<string>(methodName);
        }
        
        return null;
    }
}
