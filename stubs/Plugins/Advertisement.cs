// Stand-in for the device plug-in layer: the Unity Ads SDK (UnityEngine.Advertisements). Videos
// are ready once it is initialised, and a shown video plays to its end unless the host says otherwise.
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

		/// <summary>Host-only: how a shown video ends (the viewer may skip it, or it may fail).</summary>
		public static ShowResult ending = ShowResult.Finished;

		/// <summary>Host-only: not initialised, videos play to their end.</summary>
		public static void Reset() { isInitialized = false; ending = ShowResult.Finished; }

		public static void Initialize(string appId, bool testMode)
		{
			isInitialized = true;
			EngineHost.Report("Advertisement.Initialize " + appId + (testMode ? " test" : ""));
		}

		public static bool isReady(string placementId) { return isInitialized; }

		public static void Show(string placementId, ShowOptions options)
		{
			ShowResult r = isInitialized ? ending : ShowResult.Failed;
			EngineHost.Report("Advertisement.Show " + (string.IsNullOrEmpty(placementId) ? "default" : placementId) + " " + r);
			if(options != null && options.resultCallback != null)
				options.resultCallback(r);
		}
	}
}
