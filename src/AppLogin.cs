/*
 * Logs the device in to a remote ad server and sets up a download-promotion dialog from its reply.
 * Login starts the SendLogin coroutine, which posts app and device details and, on the first
 * successful reply, stores the returned user ID. It then tries up to three dialog-ad entries in
 * order through GetDialogAds, which hands the first usable one to the AdsManager. The static
 * _inited flag means only that first successful reply is parsed.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;

public class AppLogin : MonoBehaviour {

    static AppLogin _instance;
    public AdsManager _adsManager;

    /// <summary>
    /// Set once a reply has been parsed, so later logins still post and log but leave the stored ID
    /// and dialog settings alone.
    /// </summary>
    private static bool _inited = false;

    public AppLogin() {
    }

    static int ICON_ADS_MAX_COUNT = 10;

    /// <summary>
    /// Builds the singleton from the Resources prefab on first access and keeps it across scene
    /// loads. It returns null, after logging, if the prefab lacks this component.
    /// </summary>
    public static AppLogin Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject prefab = Resources.Load("Prefabs/AppLogin") as GameObject;
                // Instantiate
                GameObject go = Instantiate(prefab) as GameObject;
                DontDestroyOnLoad(go);

                if (go.GetComponent<AppLogin>() != null)
                {
                    _instance = go.GetComponent<AppLogin>();
                }
                else
                {
                    Debug.Log("Error to get AppLogin component.");
                }
            }

            if (_instance == null)
            {
                Debug.Log("Error to create AppLogin.");
            }

            return _instance;
        }
    }

	void Awake () {
        // GetDialogAds uses this cached reference, so Awake must have run before a login reply is
        // handled.
        _adsManager = AdsManager.Instance;
	}

    // ●●●●●● SPALS ログイン ●●●●●●

    public void Login () {
        StartCoroutine("SendLogin");
    }

    private IEnumerator SendLogin () {

        WWWForm form = new WWWForm();
        Hashtable headers = form.headers;

        headers["Authorization"] = "Basic " + System.Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes("YOUR_USER:YOUR_PASSWORD"));

        string userId = PlayerPrefs.GetString("KEY_SPALS_ID");
        string lang = Application.systemLanguage.ToString();
        // Any system language other than Japanese, such as French, is sent as "en".
        lang = (lang == SystemLanguage.Japanese.ToString()) ? "ja" : "en";

        form.AddField("pn", CommonFunction.GetBundleIdentifier());
        form.AddField("pv", CommonFunction.GetBundleVersion());
        form.AddField("ov", SystemInfo.operatingSystem);
        form.AddField("lang", lang);
        form.AddField("model", SystemInfo.deviceModel);
        form.AddField("json", "1");   // JSON出力

        // PlayerPrefs gives an empty string before any ID is saved, so the first login sends no
        // id. The server's USERID is saved below and sent on the next login.
        if (userId != string.Empty)
        {
            form.AddField("id", userId);
        }

        WWW w = new WWW("https://ads.example/post/post_android.php", form.data, headers);
        yield return w;
        if (string.IsNullOrEmpty(w.error))
        {
            Debug.Log("SPALS login success." + System.Environment.NewLine + w.text);

            if (_inited)
            {
                yield break;
            }

            JSONNode spals = JSON.Parse(w.text);

            if (spals != null)
            {
                // ユーザID
                if (spals["USERID"] != null)
                {
                    PlayerPrefs.SetString("KEY_SPALS_ID", spals["USERID"].Value);
                }

                // ダウンロード訴求設定値
                bool rc = false;
                // SetDialogAds(true) runs only when DIALOGAD is present. The three keys are tried
                // in order until one passes. For example, an installed DIALOGAD app and a
                // DIALOGAD2 without TEXT both give false, so DIALOGAD3 is used.
                if (spals["DIALOGAD"] != null)
                {
                    AdsManager.Instance.SetDialogAds(true);
                    rc = GetDialogAds(spals["DIALOGAD"]);
                }

                if (!rc && spals["DIALOGAD2"] != null)
                {
                    rc = GetDialogAds(spals["DIALOGAD2"]);
                }

                if (!rc && spals["DIALOGAD3"] != null)
                {
                    rc = GetDialogAds(spals["DIALOGAD3"]);
                }

                if (!rc)
                {
                    Debug.Log("Dialog ads is off or all apps already installed.");
                }
            }

            _inited = true;
        }
        else
        {
            Debug.Log("SPALS login error." + System.Environment.NewLine + w.error);
        }

    }

    /// <summary>
    /// ダイアログ設定を取得する
    /// </summary>
    public bool GetDialogAds (JSONNode pJSON)
    {
        // An entry needs all four keys. If any key is missing, the caller moves on to the next
        // entry.
        if (pJSON["URL_SCHEME"] != null && 
            pJSON["TEXT"] != null && 
            pJSON["LINK_URL"] != null && 
            pJSON["FREQUENCY"] != null)
        {
            // インストール済みの場合、次のアプリをチェックする
            if (CommonFunction.IsAppInstalled(pJSON["URL_SCHEME"].Value))
            {
                return false;
            }

            _adsManager.SetDialogAdsText(pJSON["TEXT"].Value);
            _adsManager.SetDialogAdsUrl(pJSON["LINK_URL"].Value);
            // FREQUENCY is read as an integer through SimpleJSON's AsInt.
            _adsManager.SetDialogAdsFreq(pJSON["FREQUENCY"].AsInt);

            return true;
        }

        return false;
    }
}
