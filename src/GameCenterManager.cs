using UnityEngine;

/// <summary>
/// Lazily created singleton for the sign-in and the leaderboard, through UnityEngine.Social.
/// </summary>
public class GameCenterManager
{
	private GameCenterManager ()
	{
	}
	
	private string _leaderBoardId = string.Empty;
	
	// -------------
	// Instance implementation
	private static GameCenterManager _instance = null;
	
	public static GameCenterManager Instance {
		get {
			if (_instance == null) {
				_instance = new GameCenterManager ();
			}
			
			return _instance;
		}
	}
	
	public void SetLeaderBorad (string pId)
	{
		_leaderBoardId = pId;
	}
	
	/// <summary>
	/// A successful sign-in is saved, so the next start signs in again by itself.
	/// </summary>
	public void Login ()
	{
		Social.localUser.Authenticate (success => {
			Debug.Log ("GameCenter login: " + success);
			if (success) {
				Core.Instance.SetGooglePlayLogin (true);
			}
		});
	}
	
	public bool getIsLogin ()
	{
		return Social.localUser.authenticated;
	}
	
	public void showLeaderBoard ()
	{
		Debug.Log ("Show leaderboard " + _leaderBoardId);
		Social.ShowLeaderboardUI ();
	}
	
	public void ReportScore (long pScore, string pId)
	{
		Social.ReportScore (pScore, pId, success => {
			Debug.Log ("GameCenter report score " + pScore + " to " + pId + ": " + success);
		});
	}
}
