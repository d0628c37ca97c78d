/*
 * Keeps the button visible only while a Unity Ads video is ready, checked each time the object is
 * enabled.
 */
using UnityEngine;
using Ads;

/// <summary>
/// Unity ads button.
/// </summary>
public class UnityAdsButton : MonoBehaviour 
{
	/// <summary>
	/// Raises the enable event.
	/// </summary>
	void OnEnable () 
	{
		if(UnityAds.isReady)
			gameObject.SetActive(true);
		else
			gameObject.SetActive(false);
	}
	
}
