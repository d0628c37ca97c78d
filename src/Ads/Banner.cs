/*
 * Tracks whether the banner is up, so Show and Hide reach the plugin only when the state actually
 * changes and repeated calls do nothing.
 */
using UnityEngine;

namespace Ads {
    public static class Banner {

        static bool _isShowing = false;
        public static bool isShowing { get { return _isShowing; } }

        public static void Show() {
            if (_isShowing) { return; }
            _isShowing = true;
            PluginScript.Instance.showPub(0);
        }

        public static void Hide() {
            if (!_isShowing) { return; }
            _isShowing = false;
            PluginScript.Instance.hidePub(0);
        }
    }
}
