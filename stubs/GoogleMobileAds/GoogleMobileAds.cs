// Stand-in for GoogleMobileAds.Api (Google Mobile Ads Unity plugin): banner and interstitial keep their loaded/shown state; LoadAd with an ad unit id loads (AdLoaded), with an empty one fails (AdFailedToLoad).
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public enum AdPosition { Top, Bottom }

	public class AdSize
	{
		public static readonly AdSize Banner = new AdSize ("Banner"), SmartBanner = new AdSize ("SmartBanner");
		private readonly string _name;
		private AdSize (string pName) { _name = pName; }
		public override string ToString () { return _name; }
	}

	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build () { return new AdRequest (); }
		}
	}

	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message { get; set; }
	}

	// What both ad kinds share: the events, and a load answering as a real one would.
	public abstract class AdBase
	{
		public event EventHandler<EventArgs> AdLoaded, AdOpened, AdClosing, AdClosed, AdLeftApplication;
		public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad;
		protected readonly string _id, _name;
		protected bool _loaded, _shown;

		protected AdBase (string pId, string pName)
		{
			_id = pId;
			_name = pName;
			Debug.Log ("[AdMob] new " + _name);
		}

		public void LoadAd (AdRequest pRequest)
		{
			_loaded = !string.IsNullOrEmpty (_id);
			Debug.Log ("[AdMob] " + _name + ".LoadAd: " + (_loaded ? "loaded" : "failed"));
			if (!_loaded) {
				if (AdFailedToLoad != null) AdFailedToLoad (this, new AdFailedToLoadEventArgs { Message = "Invalid ad unit id" });
				return;
			}
			// A banner appears once loaded, as the plugin's does.
			_shown = this is BannerView;
			Fire (AdLoaded);
		}

		protected void Fire (EventHandler<EventArgs> pEvent)
		{
			if (pEvent != null) pEvent (this, EventArgs.Empty);
		}

		public void Show ()
		{
			Debug.Log ("[AdMob] " + _name + ".Show" + (_loaded ? string.Empty : " (not loaded)") + (_shown ? " (already shown)" : string.Empty));
			if (!_loaded) return;
			_shown = true;
			if (this is InterstitialAd) {
				// The interstitial opens and is closed at once; it is spent.
				Fire (AdOpened);
				Fire (AdClosing);
				Fire (AdClosed);
				_shown = _loaded = false;
			}
		}

		public void Destroy ()
		{
			_loaded = _shown = false;
			Debug.Log ("[AdMob] " + _name + ".Destroy");
		}
	}

	public class BannerView : AdBase
	{
		public BannerView (string pAdUnitId, AdSize pSize, AdPosition pPosition)
			: base (pAdUnitId, "BannerView(" + pAdUnitId + ", " + pSize + ", " + pPosition + ")") { }

		public void Hide ()
		{
			Debug.Log ("[AdMob] " + _name + ".Hide" + (_shown ? string.Empty : " (already hidden)"));
			_shown = false;
		}
	}

	public class InterstitialAd : AdBase
	{
		public InterstitialAd (string pAdUnitId) : base (pAdUnitId, "InterstitialAd(" + pAdUnitId + ")") { }

		public bool IsLoaded () { return _loaded; }
	}
}
