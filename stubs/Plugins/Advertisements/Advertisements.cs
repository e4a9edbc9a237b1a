// Stand-in for Unity Ads (namespace UnityEngine.Advertisements): always supported, ready once initialized
// (never while the setting UNITY_ADS_NO_FILL is set: a device with no video to show);
// Show reports "ad video <placementId>" to the driver (UnityEngine.Engine.reports) and the video is
// watched to the end (ShowResult.Finished). Own code.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		static Advertisement() { Engine.onReset += () => isInitialized = false; }

		public static bool isSupported { get { return true; } }
		public static bool isInitialized { get; private set; }

		public static void Initialize(string gameId) { Initialize(gameId, false); }

		public static void Initialize(string gameId, bool testMode) { isInitialized = true; }

		public static bool IsReady(string placementId) { return isInitialized && Environment.GetEnvironmentVariable("UNITY_ADS_NO_FILL") == null; }

		public static void Show(string placementId, ShowOptions options)
		{
			if (!isInitialized)
			{
				if (options != null && options.resultCallback != null) options.resultCallback(ShowResult.Failed);
				return;
			}
			Engine.reports.Add("ad video " + placementId);
			if (options != null && options.resultCallback != null) options.resultCallback(ShowResult.Finished);
		}
	}
}
