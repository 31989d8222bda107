// Stand-in for NendManager (nend Unity plugin): CreateBanner makes the banner's GameObject; Show/HideBanner switch it.
using UnityEngine;

public class NendManager
{
	public static readonly NendManager Instance = new NendManager ();

	private GameObject _banner;

	public GameObject CreateBanner (string pName)
	{
		Debug.Log ("[Nend] CreateBanner(" + pName + ")");
		_banner = new GameObject (pName);
		return _banner;
	}

	public void ShowBanner ()
	{
		Debug.Log ("[Nend] ShowBanner" + (_banner ? string.Empty : " (no banner)"));
		if (_banner) _banner.SetActive (true);
	}

	public void HideBanner ()
	{
		Debug.Log ("[Nend] HideBanner" + (_banner ? string.Empty : " (no banner)"));
		if (_banner) _banner.SetActive (false);
	}
}
