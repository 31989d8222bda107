// Stand-in for AdstirPlugin (AdStir Unity plugin, a component on the main camera): ShowAd shows one ad of the given media, spot, size and layout; HideAd hides it.
using UnityEngine;

public class AdstirPlugin : MonoBehaviour
{
	public enum Layout { TOP, BOTTOM, RELATIVE }

	private string _shown;

	public void ShowAd (string pMedia, int pSpot, int pWidth, int pHeight, Layout pLayout)
	{
		_shown = pMedia + ", " + pSpot + ", " + pWidth + "x" + pHeight + ", " + pLayout;
		Debug.Log ("[Adstir] ShowAd(" + _shown + ")");
	}

	public void HideAd ()
	{
		Debug.Log ("[Adstir] HideAd" + (_shown != null ? "(" + _shown + ")" : " (none shown)"));
		_shown = null;
	}
}
