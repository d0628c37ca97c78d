/*
 * Tween subclass driving the RectTransform's sizeDelta; only the x and y of the Vector3 take
 * effect.
 */
using UnityEngine;

public class TweenSize : Tween {
	
	#region implémentation des méthodes virtuelle
	
	protected override Vector3 Current ()
	{
		return rt.sizeDelta;
	}
	
	protected override void UpdateMe (Vector3 v)
	{
		rt.sizeDelta = v;
	}
	
	protected override void Init (Vector3 v)
	{
		rt.sizeDelta = v;
	}
	
	#endregion
}
