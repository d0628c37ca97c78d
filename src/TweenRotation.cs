/*
 * Tween subclass animating local rotation through Euler angles, so from and to are in degrees and
 * are interpolated per axis before conversion to a quaternion.
 */
using UnityEngine;

public class TweenRotation : Tween {
    #region implémentation des méthodes virtuelle
    protected override Vector3 Current ()
    {
        return rt.localRotation.eulerAngles;
    }
	
    protected override void UpdateMe (Vector3 v)
    {
        rt.localRotation = Quaternion.Euler (v);
    }
	
    protected override void Init (Vector3 v)
    {
        rt.localRotation = Quaternion.Euler (v);
    }
	
    #endregion
}
