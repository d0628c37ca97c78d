/*
 * Shows the gift button disabled with a countdown while Common reports waiting time, and pulsing
 * and clickable otherwise. It refreshes when enabled and on application pause, and the countdown
 * refreshes it again when the time runs out.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class GiftButton : MonoBehaviour {


    public Text timeTxt;
    TweenScale t;
    Button btn;
	// Use this for initialization
    void Awake() {
        t = GetComponent<TweenScale>();
        btn = GetComponent<Button>();
    }
	void OnEnable () {
        Refresh();
	}

    void OnDisable() {
        // Stops the countdown so it does not keep running while the button is hidden.
        StopCoroutine(countDown);
    }

    void OnApplicationPause() {
        Refresh();
    }

    void Refresh() {
        if (Common.Instance.restTime.TotalSeconds > 0) {
            // Scale is reset before the tween stops, so the button does not freeze mid-pulse.
            t.transform.localScale = Vector3.one;
            t.Stop();
            timeTxt.gameObject.SetActive(true);
            btn.interactable = false;
            enable = false;
            StartCoroutine(countDown = timeCountDown());
        } else {
            t.Reset();
            t.Play();
            timeTxt.gameObject.SetActive(false);
            btn.interactable = true;
            enable = true;
        }
    }
    bool enable;
    IEnumerator countDown;
    IEnumerator timeCountDown() {
        while (Common.Instance.restTime.TotalSeconds > 0) {
            timeTxt.text = Common.Instance.restTimeString;
            yield return new WaitForSeconds(1);
        }
        enable = true;
        // Calling Refresh once time is up switches the button back to its clickable, pulsing
        // state.
        Refresh();
        yield return 0;
    }
}
