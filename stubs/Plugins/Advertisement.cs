// Stand-in for the device plug-in layer: the Unity Ads SDK (UnityEngine.Advertisements). Videos
// are ready once it is initialised, and a shown video plays to its end.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		public static bool isSupported { get { return true; } }
		public static bool isInitialized { get; private set; }

		/// <summary>Host-only: not initialised.</summary>
		public static void Reset() { isInitialized = false; }

		public static void Initialize(string appId, bool testMode)
		{
			isInitialized = true;
			EngineHost.Report("Advertisement.Initialize " + appId + (testMode ? " test" : ""));
		}

		public static bool isReady(string placementId) { return isInitialized; }

		public static void Show(string placementId, ShowOptions options)
		{
			ShowResult r = isInitialized ? ShowResult.Finished : ShowResult.Failed;
			EngineHost.Report("Advertisement.Show " + (string.IsNullOrEmpty(placementId) ? "default" : placementId) + " " + r);
			if(options != null && options.resultCallback != null)
				options.resultCallback(r);
		}
	}
}
