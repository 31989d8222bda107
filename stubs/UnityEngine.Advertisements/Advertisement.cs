// Stand-in for UnityEngine.Advertisements (Unity Ads): supported, ready once initialised, Show ends with ShowResult.Finished as the editor's placeholder ad does.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		private static string _gameId;

		public static bool isSupported { get { return true; } }

		public static void Initialize (string pGameId, bool pTestMode)
		{
			_gameId = pGameId;
			Debug.Log ("[UnityAds] Initialize(" + pGameId + ", " + pTestMode + ")");
		}

		public static bool IsReady (string pZoneId)
		{
			Debug.Log ("[UnityAds] IsReady(" + pZoneId + "): " + (_gameId != null));
			return _gameId != null;
		}

		public static void Show (string pZoneId, ShowOptions pOptions)
		{
			Debug.Log ("[UnityAds] Show(" + pZoneId + ")" + (_gameId != null ? string.Empty : " (not initialised)"));
			if (_gameId != null && pOptions != null && pOptions.resultCallback != null) pOptions.resultCallback (ShowResult.Finished);
		}

		// Stand-in only (not Unity Ads API): back to not initialised, so tests can make it not ready.
		public static void StandInReset () { _gameId = null; }
	}
}
