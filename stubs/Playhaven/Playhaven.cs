// Stand-in for Playhaven (PlayHaven Unity plugin): init keeps the token; app-open and content requests are logged, and ignored before init.
using UnityEngine;

public static class Playhaven
{
	private static string _token;

	public static void init (string pToken, string pSecret, object pListener)
	{
		_token = pToken;
		Debug.Log ("[Playhaven] init(" + pToken + ", " + pSecret + ")");
	}

	public static void requestAppOpen ()
	{
		Debug.Log ("[Playhaven] requestAppOpen" + (_token != null ? string.Empty : " (not initialised)"));
	}

	public static void sendContentRequest (string pPlacement, bool pShowsOverlayImmediately, bool pShowContent, object pListener)
	{
		Debug.Log ("[Playhaven] sendContentRequest(" + pPlacement + ", " + pShowsOverlayImmediately + ", " + pShowContent + ")" + (_token != null ? string.Empty : " (not initialised)"));
	}
}
