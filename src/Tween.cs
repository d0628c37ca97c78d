/*
 * Abstract tween of one Vector3 property of a RectTransform. Subclasses read it (Current), set the
 * start value (Init) and set each step (UpdateMe). Play and PlayReverse reset lerp to 0. Update
 * then waits out the delay, advances by deltaTime / time and evaluates the curve. On reaching 1 it
 * calls OnFinish and stops, or restarts according to the effect.
 */
using UnityEngine;
using System;

[Serializable]
public abstract class Tween : MonoBehaviour {
    [SerializeField]
    public enum PlayOnStart {
        None,
        Play,
        PlayReverse
    }

    [SerializeField]
    public enum Effect {
        None,
        Loop,
        Pong
    }

    [SerializeField]
    public AnimationCurve curve = AnimationCurve.Linear (0f, 0f, 1f, 1f);

    public Vector3 from, to;
    public float time = 1f;
    public float delay = 0f;
    public Action OnFinish = delegate { };

    public bool fromCurrent;
    public bool toCurrent;

    public PlayOnStart playOnStart;
    public Effect effect;

    protected float lerp = -1f;
    protected bool mStarted = false;
    protected Vector3 mfrom;
    protected Vector3 mto;

    protected bool _isForward = false;
    protected bool _isReverse = false;
    protected float startTime;
    protected RectTransform rt;


    public bool isPlaying {
        get {
            return _isForward || _isReverse;
        }
    }

    protected bool init = false;

    private void Awake ()
    {        
        InitG ();
    }

    /// <summary>
    /// Runs once, from Awake or the first Play, caching the RectTransform and optionally capturing
    /// the current value as from or to.
    /// </summary>
    private void InitG ()
    {
        if (init)return;
        init = true;
        rt = GetComponent<RectTransform> ();
        if (fromCurrent)from = Current ();
        if (toCurrent)to = Current ();
    }

    private void Start ()
    {
        if (playOnStart == PlayOnStart.Play)
            Play ();
        else if (playOnStart == PlayOnStart.PlayReverse)
            PlayReverse ();
    }

    private void Update ()
    {        
        if (isPlaying && lerp != -1) {
            // The delay counts from the first Update after Play, while lerp is still 0, not from
            // the Play call itself.
            if (!mStarted && lerp == 0f) {
                mStarted = true;
                startTime = Time.time + delay;
            }
            if (Time.time < startTime)return;
            // With time 0.5 at 60 fps each frame adds 1/30, so about 30 frames; Clamp01 makes the
            // last step land on exactly 1.
            lerp += (1f / time) * Time.deltaTime;
            lerp = Mathf.Clamp01 (lerp);
            // Reverse evaluates from + (to - from) * curve(1 - lerp), which replays the forward
            // motion backwards in time.
            if (_isForward) UpdateMe (mfrom + ((mto - mfrom) * curve.Evaluate (lerp)));
            else  UpdateMe (mto + ((mfrom - mto) * curve.Evaluate (1 - lerp)));
            if (lerp >= 1f) {
                OnFinish ();
                lerp = -1;
                mStarted = false;
                if (effect != Effect.None) RestartWithEffect ();
                else Stop ();
            }
        }
    }

    private void RestartWithEffect ()
    {
        // Play and PlayReverse set only their own flag, so Pong clears the old direction before
        // switching.
        if (effect == Effect.Loop) { if (_isReverse) PlayReverse (); else Play (); }
        else if (effect == Effect.Pong) {
            if (_isForward) {
                _isForward = false;
                PlayReverse ();
            } else if (_isReverse) {
                _isReverse = false;
                Play ();
            }
        }
    }


    public void Stop ()
    {
        _isForward = false;
        _isReverse = false;
    }

    protected abstract void UpdateMe (Vector3 v);

    protected abstract void Init (Vector3 v);

    public void Play ()
    {
        InitG ();
        mfrom = from;
        mto = to;
        Init (mfrom);
        startTime = Time.time;
        lerp = 0f;
        _isForward = true;
    }

    public void PlayReverse ()
    {
        InitG ();
        mfrom = to;
        mto = from;
        Init (mfrom);
        startTime = Time.time;
        lerp = 0f;
        _isReverse = true;
    }

    public void Reset ()
    {
        Init (from);
    }

    protected abstract Vector3 Current ();
}
