/*
 * Wraps the AdLantis interstitial SDK behind a lazily created singleton: CreateInterstitial hands
 * the SDK a fixed publisher id, and ShowInterstitial shows through the SDK's shared instance.
 */
using UnityEngine;

public class AdLantisManager
{
    /// <summary>
    /// Private so the only instance is the one Instance creates on first access.
    /// </summary>
    private AdLantisManager()
    { 
    }

    public static AdLantisManager Instance
    {
        get
        { 
            if (_instance == null)
            {
                _instance = new AdLantisManager();
            }

            if (_instance == null)
            {
                Debug.Log("Error to create AdLantisManager.");
            }

            return _instance;
        }
    }

    private static AdLantisManager _instance = null;

    public void CreateInterstitial(string pKey)
    {
        string lPublisherId = "YOUR_ADLANTIS_PUBLISHER_ID";

        AdLantis.AdSdk.AdlantisInterstitialNative.initWithPublisherId(lPublisherId, null);
    }

    public void ShowInterstitial()
    {
        AdLantis.AdSdk.AdlantisInterstitialNative.Instance.Show();
    }
}
