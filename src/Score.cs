/*
 * Accumulates a float distance and an int bounce count and reports both through callbacks whenever
 * add or reset runs. The callbacks default to empty delegates, so they can be invoked before
 * anyone assigns them.
 */
using System;

public class Score{

    public System.Action<int> OnDistanceChanged = delegate(int f) {} ;
    public System.Action<int> OnRebondChanged = delegate(int f) { };
    private float _distance;
    private int _rebond;
    public Score(){
        _distance=0; 
    }

    /// <summary>
    /// The cast truncates the fractional distance: 12.9 reads as 12.
    /// </summary>
    public int distance { get { return (int)_distance; } }
    public int rebond { get { return _rebond; } }

    public int incrementRebond() { return ++_rebond; }
    public int add(float a) {
        _distance += a;
        OnDistanceChanged(UnityEngine.Mathf.FloorToInt(_distance));
        OnRebondChanged(_rebond);
        return (int)_distance;
    }

    public int reset() {
        _distance = 0;
        _rebond=0;
        OnDistanceChanged(UnityEngine.Mathf.FloorToInt(_distance));
        OnRebondChanged(_rebond);
        return (int)_distance;
    }
}
