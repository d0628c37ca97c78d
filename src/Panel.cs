/*
 * Base for screens that appear and disappear through a set of Tween animations. Show and Hide play
 * the tweens forward or reversed and raise a static counter shared by all panels. Finish lowers
 * that counter when the longest tween completes, and isMoving exposes it so buttons ignore input
 * mid-transition. A finished reverse deactivates the panel.
 */
using UnityEngine;

public class Panel : MonoBehaviour
{
    protected bool _isForward;
    protected bool _isReverse;
    protected bool isShown = false;

    #region Reference
    [Header ("Référence")]
    public Tween[] anims;
    #endregion
    private bool init = false;
    /// <summary>
    /// Picks the non-null, active, enabled tween that ends last by delay + time and points its
    /// OnFinish at Finish. For example, delay 0.2 with time 0.5 (ending at 0.7) wins over delay 0
    /// with time 0.6.
    /// </summary>
    private void Init ()
    {
        if (init)return;
        init = true;
        Tween max = null;
        for (int i = 0; i < anims.Length; i++) {
            if (anims [i] == null)continue;
            if (!anims [i].gameObject.activeSelf)continue;
            if (!anims [i].enabled)continue;
            if (max == null || anims [i].delay + anims [i].time > max.delay + max.time)max = anims [i];
        }
        max.OnFinish = Finish;
    }

    protected static int nbMoving = 0;

    public static bool isMoving {
        get {
            return nbMoving > 0;
        }
    }

    public bool isPlaying {
        get {
            return _isForward || _isReverse;
        }
    }

    public bool isForward {
        get {
            return _isForward;
        }
    }

    public bool isReverse {
        get {
            return _isReverse;
        }
    }

    protected virtual void Awake ()
    {        
        Init ();
    }

    /// <summary>
    /// One call per pass of that last tween: decrements the counter and runs the hook for whichever
    /// direction was playing.
    /// </summary>
    protected virtual void Finish ()
    {        
        nbMoving--;
        if (_isForward) {
            FinishForward ();
            _isForward = false;
        } else if (_isReverse) {
            FinishReverse ();
            _isReverse = false;
        }
    }

    protected virtual void FinishForward ()
    {        
        
    }

    protected virtual void FinishReverse ()
    {
        isShown = false;
        gameObject.SetActive (false);
    }

    public virtual void Show ()
    {
        // Returning early here keeps nbMoving balanced, because a repeat call would otherwise add
        // a second increment with only one Finish to match it.
        if (isShown || _isForward)return;
        nbMoving++;
        _isReverse = false;
        _isForward = true;
        isShown = true;
        for (int i = 0; i < anims.Length; i++) {
            if (anims [i] == null)continue;
            if (!anims [i].gameObject.activeSelf)continue;
            if (!anims [i].enabled)continue;
            anims [i].Play ();            
        }
        if (!this.gameObject.activeSelf)this.gameObject.SetActive (true);
    }

    public virtual void Hide ()
    {
        if (!isShown || _isReverse)return;
        // A Hide during a forward pass reuses that pass's increment, since the reversal still ends
        // in a single Finish.
        if (!_isForward)nbMoving++;
        _isForward = false;
        _isReverse = true;
        for (int i = 0; i < anims.Length; i++) {
            if (anims [i] == null)continue;         
            anims [i].PlayReverse ();            
        }       
    }
}
