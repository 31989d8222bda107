// Stand-in for AdColony (AdColony Unity plugin): a configured zone has a video; ShowV4VC plays it and rewards through OnV4VCResult(true, zone, 1).
using System.Collections.Generic;
using UnityEngine;

public enum ADCVideoZoneType { Interstitial, V4VC }

public static class AdColony
{
	public delegate void V4VCResultDelegate (bool pSuccess, string pName, int pAmount);

	public static V4VCResultDelegate OnV4VCResult;

	private static readonly HashSet<string> _zones = new HashSet<string> ();

	public static void Configure (string pAppVersion, string pAppId, params string[] pZoneIds)
	{
		_zones.UnionWith (pZoneIds);
		Debug.Log ("[AdColony] Configure(" + pAppVersion + ", " + pAppId + ", " + string.Join (", ", pZoneIds) + ")");
	}

	public static bool IsVideoAvailable (string pZoneId)
	{
		Debug.Log ("[AdColony] IsVideoAvailable(" + pZoneId + "): " + _zones.Contains (pZoneId));
		return _zones.Contains (pZoneId);
	}

	public static bool ShowV4VC (bool pPopupResult, string pZoneId)
	{
		bool lOk = _zones.Contains (pZoneId);
		Debug.Log ("[AdColony] ShowV4VC(" + pPopupResult + ", " + pZoneId + ")" + (lOk ? string.Empty : " (no video)"));
		if (lOk && OnV4VCResult != null) OnV4VCResult (true, pZoneId, 1);
		return lOk;
	}

	// Stand-in only (not AdColony API): forgets the configured zones, so tests can make it have no video.
	public static void StandInReset () { _zones.Clear (); }
}
