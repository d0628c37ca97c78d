/*
 * Wraps the Unity Advertisements API. Init initializes it once, and only on supported platforms.
 * Show plays an ad when one is ready, and the result callback records the outcome and pays money
 * for a finished view.
 */
using UnityEngine;

namespace Ads {
    public static class UnityAds {

        public static void Init(string ID,bool test) {
            if (!UnityEngine.Advertisements.Advertisement.isSupported) { return; }
            if (UnityEngine.Advertisements.Advertisement.isInitialized) { return; }
            UnityEngine.Advertisements.Advertisement.Initialize(ID,test);
        }

        public static bool isReady {
            get {
                return UnityEngine.Advertisements.Advertisement.isReady(null);
            }
        }

        public static void Show() {
            // When nothing is ready this returns silently, so the callback never fires and neither
            // tracking nor reward happens.
            if (!UnityEngine.Advertisements.Advertisement.isReady(null)) { return; }
            var options = new UnityEngine.Advertisements.ShowOptions();
            options.resultCallback = ContinueUnityAdsResult;
            UnityEngine.Advertisements.Advertisement.Show(string.Empty, options);
        }

        static void ContinueUnityAdsResult(UnityEngine.Advertisements.ShowResult result) {
            switch (result) {
                case UnityEngine.Advertisements.ShowResult.Finished:
                    PluginScript.Instance.track("unityads/Finished");
                    // Only a fully watched ad pays out, adding 10 through Common; skipped and
                    // failed views are only tracked.
                    Common.Instance.earnMoney(10);
                    break;
                case UnityEngine.Advertisements.ShowResult.Skipped:
                    PluginScript.Instance.track("unityads/Skipped");
                    break;
                case UnityEngine.Advertisements.ShowResult.Failed:
                    PluginScript.Instance.track("unityads/Failed");
                    break;
            }
        }

    }
}
