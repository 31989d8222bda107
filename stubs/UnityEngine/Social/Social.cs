// Stand-in for UnityEngine.Social and UnityEngine.SocialPlatforms.ILocalUser (Unity engine, sign-in and leaderboards): Authenticate succeeds, ReportScore keeps the best score per board and answers true, ShowLeaderboardUI logs.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
		void Authenticate (Action<bool> pCallback);
	}
}

namespace UnityEngine
{
	public static class Social
	{
		private class LocalUser : ILocalUser
		{
			public bool authenticated { get; set; }

			public void Authenticate (Action<bool> pCallback)
			{
				authenticated = true;
				Debug.Log ("[Social] Authenticate: True");
				if (pCallback != null) pCallback (true);
			}
		}

		private static LocalUser _localUser = new LocalUser ();
		private static readonly Dictionary<string, long> _best = new Dictionary<string, long> ();

		public static ILocalUser localUser { get { return _localUser; } }

		public static void ReportScore (long pScore, string pBoard, Action<bool> pCallback)
		{
			long lBest;
			if (!_best.TryGetValue (pBoard, out lBest) || pScore > lBest) _best [pBoard] = lBest = pScore;
			Debug.Log ("[Social] ReportScore(" + pScore + ", " + pBoard + "): best " + lBest);
			if (pCallback != null) pCallback (true);
		}

		public static void ShowLeaderboardUI ()
		{
			Debug.Log ("[Social] ShowLeaderboardUI" + (_localUser.authenticated ? string.Empty : " (not signed in)"));
		}

		// Stand-in only (not Unity API): signed out, no scores, as on a fresh start.
		public static void StandInReset ()
		{
			_localUser = new LocalUser ();
			_best.Clear ();
		}
	}
}
