/*
 * Tween subclass that reads, starts and steps the RectTransform's localScale as the tweened
 * Vector3.
 */
using UnityEngine;

public class TweenScale : Tween
{
	#region implémentation des méthodes virtuelle
	protected override Vector3 Current ()
	{
		return rt.localScale;
	}
	
	protected override void UpdateMe (Vector3 v)
	{
		rt.localScale = v;
	}
	
	protected override void Init (Vector3 v)
	{
		rt.localScale = v;
	}
	
	#endregion
}
