/*
 * Shows a loading screen while the next scene loads in the background. Start shows a bottom ad,
 * starts a three-second timer that hides it, and draws the background with a looping four-frame
 * animation. It then starts LoadScene with the scene name from Core. LoadScene waits three seconds
 * and begins the async load with activation held back. It polls each frame until the load is
 * ready, then hides the ad and lets the scene activate.
 */
using UnityEngine;
using System.Collections;

public class LoadingUI : BaseUI
{    
    // Use this for initialization
    public LoadingUI () {
    
    }

    protected void Awake()
    {
        init();
    }

    public void Start()
    {
        Debug.Log("OMG 1. Loading UI Start show adstir");
        
        AdsManager.Instance.ShowAdstirIAB(ConstantRes.ADS_ADSTIR_KEY, ConstantRes.ADS_ADSTIR_ID_IAB, AdsPosition.BOTTOM);

        StartCoroutine(HideAds());
        
        BaseUINode nodeBG = BaseUIFactory.AddNode(0);
        
        BaseUITexture bg = BaseUIFactory.AddTexture("Home/bg_home", 0);
        bg.SetPosition(0, 0);
        bg.SetScale(BaseUIFactory.HEIGHT/ConstantRes.SYS_TEXTURE_BASE_HEIGHT, BaseUIFactory.HEIGHT/ConstantRes.SYS_TEXTURE_BASE_HEIGHT);
        nodeBG.addChild(bg);
        
        BaseUITexture loadingImg = BaseUIFactory.AddTexture("Home/loading_01", 1);
        loadingImg.SetPosition(0, 0);
        
        string[] spriteArray = {"loading_01", "loading_02", "loading_03", "loading_04"};
        // Cycles the four frames at 0.1 seconds each.
        loadingImg.SetAnimation("GUI/Sprites/Home/", spriteArray, 0.1f);
        loadingImg.PlayAnimation(-1, 0);
        
        nodeBG.addChild(loadingImg);
        
        _rootUI.addChild(nodeBG);
        
        StartCoroutine(LoadScene(Core.Instance.LoadScene()));
    }

    IEnumerator LoadScene(string pScene)
    {
        Debug.Log("OMG 2. GameCore wait 3 sec");
        yield return new WaitForSeconds(3);
        
        AsyncOperation loading = Application.LoadLevelAsync(pScene);
        
        //Don't let the Scene activate until you allow it to
        loading.allowSceneActivation = false;
        
        // While activation is held back, Unity stops the progress value at 0.9. For that reason
        // this loop waits for 0.9 and not 1.
        while (loading.progress < 0.9f)
        {
            Debug.Log("OMG 3. Next scene not loaded yet");
            yield return new WaitForEndOfFrame();
        }
        AdsManager.Instance.HideAdstirAds();
        
        Debug.Log("OMG 4. Next scene loaded, activate");
        // Allow the Scene to activate
        loading.allowSceneActivation = true;
    }

    IEnumerator HideAds()
    {
        yield return new WaitForSeconds(3);
        
        AdsManager.Instance.HideAdstirAds();
    }
    
    // Update is called once per frame
    public void Update () 
    {
        process(Time.deltaTime);
    }
}
