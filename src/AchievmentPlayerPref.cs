/*
 * Links preference fields to platform achievements. Each observer subscribes to its preference's
 * change event and turns the new value into an achievement level. Instead of sending at once, it
 * queues a submit action on the shared component, which LateUpdate runs at most every 5 seconds
 * and only after CollectionEventManager reports a sync. Each observer keeps only its newest
 * pending action queued. LateUpdate also reloads achievements when the player signs in.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using AndroidPlugin;
using UnityEngine;

[ExecuteInEditMode]
public class AchievmentPlayerPref : MonoBehaviour {

    public bool debug = false;

    [Serializable]
    public class Observer : ObservableRoot
    {
        public ScriptFieldIntObservable preference;

        public override int getval()
        {
            return preference.f.Get();
        }
    }

    [Serializable]
    public class ObserverArrayInt : ObservableRoot
    {
        public ScriptFieldPlayerPreferenceArrayInt preference;
        public int index;
        /// <summary>
        /// Called with every element change of the array, so it forwards only changes to its own
        /// index.
        /// </summary>
        public void onchange(int index, int v)
        {
            if (this.index != index)
                return;
            onchange(v);
        }

        public override int getval()
        {
            return preference.f[index];
        }
    }

    [Serializable]
    public class ObserverArray2DInt : ObservableRoot
    {
        public ScriptFieldPlayerPreferenceArray2DInt preference;
        public int index1;
        public int index2;
        /// <summary>
        /// Forwards only changes to its own cell.
        /// </summary>
        public void onchange(int index1, int index2, int v)
        {
            if (this.index1 != index1 || this.index2 != index2)
                return;
            onchange(v);
        }

        public override int getval()
        {
            return preference.f[index1, index2];
        }
    }

    [Serializable]
    public class ObserverBool : ObservableRoot
    {
        public ScriptFieldPlayerPreferenceBool preference;

        public override int getval()
        {
            return preference.f.val?1:0;
        }

        /// <summary>
        /// Maps the flag to 1 or 0 so a boolean achievement uses the same threshold logic as the
        /// integer ones, with maximum defaulting to 1.
        /// </summary>
        public void onchange(bool b)
        {
            base.onchange(b ? 1 : 0);
        }
    }

    public abstract class ObservableRoot
    {
        [achievment]
        public string achievment;
        public int maximum = 1;
        public int step = 1;
        public bool incremental = false;
        public bool debug;
        public event Action onComplete;

        public abstract int getval();

        /// <summary>
        /// For incremental achievements left at maximum 0, takes the maximum from the plugin's
        /// achievement data.
        /// </summary>
        public void autocomplete()
        {
            if (incremental && maximum == 0)
            {
                maximum = PluginScript.Instance.GetAchievment(achievment).maximum;
            }
        }

        /// <summary>
        /// Holds this observer's latest queued submit action so the next change can remove it from
        /// the queue before adding its own.
        /// </summary>
        private Action exTask;

        public void onchange(int v)
        {
            // Integer division: with step 3, a value of 7 gives level 2.
            int val = v/step;

            if (debug && shared.debug)
                Debug.Log(achievment + " nouvelle valeur : " + val);

            if (val >= maximum && (!incremental))
            {
                if (debug && shared.debug)
                    Debug.Log("SCHEDULE : Envoie de l'achievment non incrémental : " + achievment + " => " + val);
                // onComplete fires at most once, because it is cleared after it runs.
                if (onComplete != null)
                {
                    onComplete();
                    onComplete = null;
                }
                // Replaces any pending submit, so several quick changes lead to one send with the
                // latest value.
                shared.unSchedule(exTask);
                exTask = () =>
                {
                    if (debug && shared.debug)
                        Debug.Log("Envoie de l'achievment non incrémental : " + achievment + " => " + val);
                    PluginScript.Instance.submitAchievement(this.achievment);
                };
                shared.schedule(exTask);
            }
            else if (incremental)
            {
                if (val >= maximum && onComplete != null)
                {
                    onComplete();
                    onComplete = null;
                }
                if (debug && shared.debug)
                    Debug.Log("on veut probablement envoyer un achievment : " + achievment + " => " + val);//incremental non bornée (pour le moment)
                shared.unSchedule(exTask);
                exTask = () =>
                {
                    if (CollectionEventManager.achievments_step.ContainsKey(achievment))
                    {
                        if (debug && shared.debug)
                            Debug.Log("on teste un achievment : " + achievment + " => " + val + " (synchronised value : " + CollectionEventManager.achievments_step[achievment] + " max=" + maximum + ") ");
                        // Sends only progress above the synced count. With synced 2, maximum 10
                        // and val 5 it sends 3 and stores 5. With val 15 it caps at 10 and sends
                        // 8.
                        if (CollectionEventManager.achievments_step[achievment] < Mathf.Min(maximum, val))
                        {
                            if (debug && shared.debug)
                                Debug.Log("on envoie un achievment : " + achievment + " => " + val + " (synchronised value : " + CollectionEventManager.achievments_step[achievment] + " max=" + maximum + ") ");
                            PluginScript.Instance.submitAchievementIncrement(achievment, Mathf.Max(0, Mathf.Min(maximum, val) - CollectionEventManager.achievments_step[achievment]));
                            CollectionEventManager.achievments_step[achievment] = Mathf.Min(maximum, val);
                        }
                    }
                };
                shared.schedule(exTask);
            }
        }
    }

    /// <summary>
    /// Starts as an empty delegate, so LateUpdate can invoke it even when nothing is queued.
    /// </summary>
    private event Action toSchedule = ()=>{};
    private static AchievmentPlayerPref instance;
    /// <summary>
    /// Finds the component in the scene on first use if Awake has not set it yet.
    /// </summary>
    public static AchievmentPlayerPref shared
    {
        get
        {
            if (instance == null)
                instance = FindObjectOfType<AchievmentPlayerPref>();
            return instance;
        }
    }

    public GameObject defaultObservable;
    public List<Observer> observers;
    public List<ObserverArrayInt> observersArrayInt;
    public List<ObserverArray2DInt> observersArray2DInt;
    public List<ObserverBool> observersBool;
    private bool synchronised;
    private float lastcheck;
	/// <summary>
	/// Yields observers in list order: plain, array, 2D array, then bool.
	/// </summary>
	public IEnumerable<ObservableRoot> observables() {
		foreach (Observer o in  observers)
			yield return o;
		foreach (ObserverArrayInt o in observersArrayInt)
			yield return o;
		foreach (ObserverArray2DInt o in observersArray2DInt)
			yield return o;
        foreach (ObserverBool o in observersBool)
            yield return o;
	}



    void Awake()
    {
        // ExecuteInEditMode also runs Awake in the editor, so the singleton setup happens only in
        // play mode.
        if (UnityEngine.Application.isPlaying)
        {
            if (instance != null && instance != this)
            {
                Destroy(this);
                Destroy(gameObject);
                return;
            }

            if (transform.parent == null)
            {
                // Kept across scene loads only when on a root object.
                DontDestroyOnLoad(this);
            }
            instance = this;
        }
    }

	void Start ()
    {
        // Subscribes to sync before the Amazon check, so the flag is still set there even though
        // no observers are wired.
        CollectionEventManager.onAchievmentsSync += onSync;
        if (Core.IsAmazon())
        return;
		
		foreach (Observer a in observers)
        {
            a.preference.f.addObserver(a.onchange);
        }

        foreach (ObserverArrayInt b in observersArrayInt)
        {
            b.preference.f.onchange += b.onchange;
        }

        foreach (ObserverArray2DInt c in observersArray2DInt)
        {
            c.preference.f.onchange += c.onchange;
        }

        foreach (ObserverBool d in observersBool)
        {
            d.preference.f.onchange += d.onchange;
        }
	}

    private void onSync()
    {
        synchronised = true;
    }

    void schedule(Action a)
    {
        toSchedule += a;
    }

    void unSchedule(Action a)
    {
        toSchedule -= a;
    }

    /// <summary>
    /// Linear search across all four lists. Returns the first observer with a matching achievement
    /// id, or null.
    /// </summary>
    public ObservableRoot getAchiev(string achiev)
    {
        foreach (var o in observables())
            if (o.achievment == achiev)
                return o;
        return null;
    }

    private bool signedin;

	void LateUpdate ()
	{
        // limite la fréquence à 5 secondes
        if (Time.time - lastcheck >= 5)
        {
            lastcheck = Time.time;
            if (Core.IsAmazon())
            return;
            // Queued submits run only after achievement steps are synced, because incremental
            // submits compare against those synced counts. The queue is then emptied.
            if (synchronised)
            {
                toSchedule();
                toSchedule = () =>
                {
                };
            }
            // This local hides the field. The check reloads achievements only when the state
            // changes from signed out to signed in.
            var signedin = GameServices.isSignedIn();
            if (signedin && !this.signedin)
            {
                this.signedin = signedin;
                if (signedin)
                {
                    GameServices.Achievements.load();
                }
            }
            this.signedin = signedin; // a sign-out is seen, so the next sign-in reloads the steps
        }
	}
}
