// Stand-in for Facebook's Audience Network SDK (namespace AudienceNetwork): AdView, InterstitialAd and
// NativeAd load at once; like the SDK, Register adds the game's AdHandler to the GameObject and the
// callbacks are run through it on the main thread. Showing reports "ad banner|interstitial <id>" and a
// native ad click "ad native-click <id>" to the driver (UnityEngine.Engine.reports). Own code.
using System;
using UnityEngine;

namespace AudienceNetwork
{
	public enum AdSize { BANNER_HEIGHT_50 }

	// Shared by the three ad kinds: the placement id and the handler that runs the callbacks.
	public abstract class AdBase : IDisposable
	{
		protected readonly string placementId;
		protected bool loaded;
		AdHandler handler;

		protected AdBase(string thePlacementId) { placementId = thePlacementId; }

		public void Register(GameObject gameObject)
		{
			handler = gameObject.GetComponent<AdHandler>() ?? gameObject.AddComponent<AdHandler>();
		}

		protected void Post(Action callback)
		{
			if (callback == null) return;
			if (handler != null) handler.executeOnMainThread(callback);
			else callback();
		}

		protected void Report(string kind) { Engine.reports.Add("ad " + kind + " " + placementId); }

		public void Dispose()
		{
			loaded = false;
			handler = null;
		}
	}

	public class AdView : AdBase
	{
		bool shown;

		public Action AdViewDidLoad { get; set; }
		public Action AdViewWillLogImpression { get; set; }
		public Action AdViewDidClick { get; set; }
		public Action<string> AdViewDidFailWithError { get; set; }

		public AdView(string placementId, AdSize size) : base(placementId) { }

		public void LoadAd()
		{
			loaded = true;
			Post(AdViewDidLoad);
		}

		// A banner stays on screen once shown, so only the first Show is reported.
		public bool Show(double y)
		{
			if (!loaded) return false;
			if (!shown) { shown = true; Report("banner"); Post(AdViewWillLogImpression); }
			return true;
		}

		// Lets the game write `if (adView)`, as the SDK's AdView (a Unity object) allows.
		public static bool operator true(AdView ad) { return (object)ad != null; }
		public static bool operator false(AdView ad) { return (object)ad == null; }
	}

	public class InterstitialAd : AdBase
	{
		public Action InterstitialAdDidLoad { get; set; }
		public Action InterstitialAdWillLogImpression { get; set; }
		public Action InterstitialAdDidClick { get; set; }
		public Action<string> InterstitialAdDidFailWithError { get; set; }

		public InterstitialAd(string placementId) : base(placementId) { }

		public void LoadAd()
		{
			loaded = true;
			Post(InterstitialAdDidLoad);
		}

		public bool Show()
		{
			if (!loaded) return false;
			loaded = false;
			Report("interstitial");
			Post(InterstitialAdWillLogImpression);
			return true;
		}
	}

	public class NativeAd : AdBase
	{
		public Action NativeAdDidLoad { get; set; }
		public Action NativeAdWillLogImpression { get; set; }
		public Action NativeAdDidClick { get; set; }
		public Action<string> NativeAdDidFailWithError { get; set; }

		public NativeAd(string placementId) : base(placementId) { }

		public string Title { get { return "Test ad " + placementId; } }
		public string SocialContext { get { return "Sponsored by Audience Network"; } }
		public string CallToAction { get { return "Learn More"; } }
		public string IconImageURL { get { return "http://ads.audiencenetwork.example/" + placementId + "/icon.png"; } }
		public string CoverImageURL { get { return "http://ads.audiencenetwork.example/" + placementId + "/cover.png"; } }

		public void RegisterGameObjectForImpressionTest(GameObject gameObject, Camera camera) { Register(gameObject); }

		public void LoadAd()
		{
			loaded = true;
			Post(NativeAdDidLoad);
		}

		public void ProcessImpressionExternal() { Post(NativeAdWillLogImpression); }

		public void ProcessClickExternal()
		{
			Report("native-click");
			Post(NativeAdDidClick);
		}
	}
}
