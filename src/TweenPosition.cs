/*
 * Tween subclass driving the RectTransform's anchoredPosition; the Vector3's z is dropped when it
 * is assigned to that Vector2.
 */
using UnityEngine;

public class TweenPosition : Tween {
	
	#region implémentation des méthodes virtuelle
	protected override Vector3 Current ()
	{
		return rt.anchoredPosition;
	}
	
	protected override void UpdateMe (Vector3 v)
	{
		rt.anchoredPosition = v;
	}
	
	protected override void Init (Vector3 v)
	{
		rt.anchoredPosition = v;
	}
	
	#endregion
}
