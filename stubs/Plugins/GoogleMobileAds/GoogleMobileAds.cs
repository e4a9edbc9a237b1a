// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api): ads load at once, and showing one reports
// "ad banner <id>" / "ad interstitial <id>" to the driver (UnityEngine.Engine.reports); a shown interstitial is used up. Own code.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class AdSize
	{
		public static readonly AdSize Banner = new AdSize();

		AdSize() { }
	}

	public enum AdPosition { Bottom }

	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message { get; set; }
	}

	public class BannerView
	{
		readonly string adUnitId;
		bool loaded, shown;

		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

		public BannerView(string theAdUnitId, AdSize size, AdPosition position) { adUnitId = theAdUnitId; }

		public void LoadAd(AdRequest request)
		{
			loaded = true;
			if (OnAdLoaded != null) OnAdLoaded(this, EventArgs.Empty);
		}

		// A banner stays on screen once shown, so only the first Show is reported.
		public void Show()
		{
			if (!loaded || shown) return;
			shown = true;
			Engine.reports.Add("ad banner " + adUnitId);
		}

		public void Destroy()
		{
			loaded = false;
		}
	}

	public class InterstitialAd
	{
		readonly string adUnitId;
		bool loaded, used;

		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

		public InterstitialAd(string theAdUnitId) { adUnitId = theAdUnitId; }

		// A used-up interstitial loads no more.
		public void LoadAd(AdRequest request)
		{
			if (used) return;
			loaded = true;
			if (OnAdLoaded != null) OnAdLoaded(this, EventArgs.Empty);
		}

		public bool IsLoaded() { return loaded; }

		// An interstitial is used up by showing it.
		public void Show()
		{
			if (!loaded) return;
			loaded = false;
			used = true;
			Engine.reports.Add("ad interstitial " + adUnitId);
		}
	}
}
