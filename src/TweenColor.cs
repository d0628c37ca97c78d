/*
 * Animates a Graphic's color with the same timing rules as Tween but as a standalone component.
 * Color arithmetic is per channel, alpha included: from white to transparent white at curve 0.5
 * gives alpha 0.5. Reverse starts at to and reads the curve forward toward from, so both
 * directions keep the same easing shape, unlike Tween's mirrored reverse.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

[Serializable]
public class TweenColor : MonoBehaviour {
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

    public Color from = Color.white, to = Color.white;
    public float time = 1f;
    public float delay = 0f;
    public Action OnFinish = delegate { };

    public bool fromCurrent;
    public bool toCurrent;

    public PlayOnStart playOnStart;
    public Effect effect;

    protected float lerp = -1f;
    protected bool mStarted = false;
    protected Color mfrom;
    protected Color mto;

    protected bool _isForward = false;
    protected bool _isReverse = false;
    protected float startTime;
    protected RectTransform rt;

    protected Graphic graphic;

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
    /// Runs once. It needs a Graphic on this object, and fromCurrent or toCurrent copy that
    /// graphic's color at that moment.
    /// </summary>
    private void InitG ()
    {
        if (init)return;
        init = true;
        rt = GetComponent<RectTransform> ();
        graphic = GetComponent<Graphic> ();
        if (fromCurrent)from = graphic.color;
        if (toCurrent)to = graphic.color;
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
            // startTime is reset on the first Update after Play, so the delay counts from that
            // frame.
            if (!mStarted && lerp == 0f) {
                mStarted = true;
                startTime = Time.time + delay;
            }
            if (Time.time < startTime)return;
            // For example, time 2 advances lerp by 0.5 per second, taking 2 s after the delay.
            lerp += (1f / time) * Time.deltaTime;
            lerp = Mathf.Clamp01 (lerp);
            graphic.color = mfrom + ((mto - mfrom) * curve.Evaluate (lerp));
            if (lerp >= 1f) {
                OnFinish ();
                lerp = -1;
                mStarted = false;
                // OnFinish fires on every completed pass, before any Loop or Pong restart.
                if (effect != Effect.None) RestartWithEffect ();
                else Stop ();
            }
        }
    }

    private void RestartWithEffect ()
    {
        if (effect == Effect.Loop) { if (_isReverse) PlayReverse (); else Play (); }
        else if (effect == Effect.Pong) {
            // Play and PlayReverse set only their own flag, so Pong clears the current direction
            // before starting the other.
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


    public void Play ()
    {
        InitG ();
        mfrom = from;
        mto = to;
        // The color jumps to the start value at once, even while the delay is still running.
        graphic.color = mfrom;
        startTime = Time.time;
        lerp = 0f;
        _isForward = true;
    }

    public void PlayReverse ()
    {
        InitG ();
        mfrom = to;
        mto = from;
        graphic.color = mfrom;
        startTime = Time.time;
        lerp = 0f;
        _isReverse = true;
    }
}
