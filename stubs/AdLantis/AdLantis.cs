// Stand-in for AdLantis.AdSdk (AdLantis Unity plugin): the interstitial is set up by initWithPublisherId, then Show shows it.
using UnityEngine;

namespace AdLantis.AdSdk
{
	public class AdlantisInterstitialNative
	{
		public static readonly AdlantisInterstitialNative Instance = new AdlantisInterstitialNative ();

		private static string _publisherId;

		public static void initWithPublisherId (string pPublisherId, object pListener)
		{
			_publisherId = pPublisherId;
			Debug.Log ("[AdLantis] initWithPublisherId(" + pPublisherId + ")");
		}

		public void Show ()
		{
			Debug.Log ("[AdLantis] Show" + (_publisherId != null ? "(" + _publisherId + ")" : " (not initialised)"));
		}
	}
}
