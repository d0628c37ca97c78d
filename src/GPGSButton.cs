/*
 * Shows one of two child objects, depending on whether the game-services plugin reports a
 * signed-in player, and re-checks on enable and on each sign-in outcome event.
 */
using UnityEngine;
using UnityEngine.UI;

public class GPGSButton : MonoBehaviour {
	#region References
	[Header ("Références")]
	public GameObject enable;
	public GameObject disable;
	#endregion

    void Awake ()
    {
        // All three outcomes share refresh because it re-reads the plugin state rather than
        // trusting which event fired.
        CollectionEventManager.eventGameServices_onSignInSucceeded += refresh;
        CollectionEventManager.eventGameServices_onSignInFailed += refresh;
        CollectionEventManager.eventGameServices_onSignInCanceled += refresh;
    }

	void OnEnable ()
	{
		refresh ();
	}

	public void refresh ()
	{
		if (PluginScript.Instance.isSignedIn ()) {
			enable.SetActive (true);
			disable.SetActive (false);
		} else {
			disable.SetActive (true);
			enable.SetActive (false);
		}
	}
}
