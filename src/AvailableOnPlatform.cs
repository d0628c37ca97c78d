/*
 * Destroys this object on platforms whose RuntimePlatform index is false in available.
 */
using UnityEngine;

public class AvailableOnPlatform : MonoBehaviour {

	public bool[] available;

	void Awake () {
		if (!available [(int)Application.platform]) {
			Destroy (gameObject);
		}
	}
}
