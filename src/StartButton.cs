/*
 * Drives the play button that starts and resumes a round. StartCountdown resets the game, shows
 * the tutorial pop-up for three seconds on the very first run, then InitCountDown arms a countdown
 * that LateUpdate ticks once per second from 3 to 0, playing a sound at each step. At zero it
 * plays the button's tween backwards and calls GameManager.StartGame when that finishes. Pause is
 * reached from OnApplicationPause and from GameUIManager.back: it restarts a running countdown,
 * drops the tutorial, or freezes time during play and brings the button back, while GoAfterPause
 * unfreezes time and shrinks the button away.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Start button.
/// </summary>
public class StartButton : MonoBehaviour 
{
	/// <summary>
	/// The arrow.
	/// </summary>
	[Header("Références")]
	public Image arrow;
	/// <summary>
	/// The text.
	/// </summary>
	public Text text;			//Used for count-down

	[Header("Sounds")]
	/// <summary>
	/// The timer_1.
	/// </summary>
	public RefAudioClip timer_1;
	/// <summary>
	/// The timer_2.
	/// </summary>
	public RefAudioClip timer_2;
	/// <summary>
	/// The timer_start.
	/// </summary>
	public RefAudioClip timer_start;

	/// <summary>
	/// The count.
	/// </summary>
	private int count;
	/// <summary>
	/// The is animated.
	/// </summary>
	private bool isAnimated;
	/// <summary>
	/// The last time.
	/// </summary>
	private float lastTime;
	/// <summary>
	/// The ts.
	/// </summary>
	private Tween ts;

	/// <summary>
	/// The tuto.
	/// </summary>
	private bool tuto;

	/// <summary>
	/// The count-down start value.
	/// </summary>
	private static int COUNT = 3;

	/// <summary>
	/// The is paused.
	/// </summary>
	public bool isPaused = true;

	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake () 
	{
		ts = GetComponent<Tween>();
	}

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start () 
	{

	}

	/// <summary>
	/// Show this instance.
	/// </summary>
	public void Show()
	{
		if (!gameObject.activeSelf)
			gameObject.SetActive(true);
		// StartCountdown disables the button, so Show turns clicks back on; zero-duration fades
		// snap the arrow fully visible and the countdown text hidden before the grow tween plays.
		GetComponent<Button>().interactable = true;
		arrow.CrossFadeAlpha(1,0,true);
		text.CrossFadeAlpha(0,0,true);
		// Clearing OnFinish drops any callback left by Hide or by the countdown, so playing
		// forward neither deactivates the object nor starts the game.
		ts.OnFinish = () => {};
		ts.Play();
	}

	/// <summary>
	/// Hide this instance.
	/// </summary>
	public void Hide()
	{
		// The object is deactivated only once the reverse tween ends, so the shrink stays visible.
		ts.OnFinish = () => gameObject.SetActive(false);
		ts.PlayReverse();  
	}

	/// <summary>
	/// Raises the application pause event.
	/// </summary>
	/// <param name="pause">If set to <c>true</c> pause.</param>
	void OnApplicationPause(bool pause)
	{
		Pause();
	}

	/// <summary>
	/// Pause this instance.
	/// </summary>
	public void Pause()
	{
		// While the countdown is running, pausing restarts it at COUNT with a fresh timer instead
		// of freezing it.
		if(isAnimated)
		{
			count = COUNT;
			text.text = count.ToString();
			lastTime = Time.time;
			isAnimated = true;
			return;
		}
		else if(tuto)
		{
			// During the tutorial, pausing clears the flag and hides its pop-up.
			tuto = false;
			StopCoroutine(tutorial());
			PopUp.Instance.HideTutorial();
			return;
		}
		else if(GameUIManager.Instance.current.name == GameUIManager.Instance.gameUIPanel.name)
		{
			// Reached only while the in-game panel is current; isPaused tells GameUIManager.back
			// to resume instead of pausing on the next back press.
			isPaused = true;
			if(ts.isPlaying)
				ts.Stop();
			// A timeScale of 0 freezes scaled time, and the button is restored at full scale so it
			// shows again.
			Time.timeScale = 0;
			gameObject.SetActive(true);
			GetComponent<Button>().interactable = true;
			arrow.CrossFadeAlpha(1,0,true);
			text.CrossFadeAlpha(0,0,true);
			transform.localScale = Vector3.one;
		}
	}

	/// <summary>
	/// Starts the countdown.
	/// </summary>
	public void StartCountdown()
	{
		// InitGame runs before either the tutorial or the countdown; making the button
		// non-interactable blocks further taps during both.
		GameManager.Instance.InitGame();
		GetComponent<Button>().interactable = false;
		// The flag is set as soon as the tutorial starts, so every later start goes straight to
		// the countdown.
		if(!Common.Instance.tutorial)
		{
			StartCoroutine(tutorial());
			Common.Instance.tutorial = true;
		}
		else
			InitCountDown();
	}

	/// <summary>
	/// Shows the tutorial, then starts the count down.
	/// </summary>
	IEnumerator tutorial()
	{
		tuto = true;
		PopUp.Instance.ShowTutorial();
		yield return new WaitForSeconds(3);
		tuto = false;
		PopUp.Instance.HideTutorial();
		InitCountDown();
	}

	/// <summary>
	/// Inits the count down.
	/// </summary>
	public void InitCountDown()
	{
		count = COUNT;
		text.text = count.ToString();
		StartCoroutine(showTextDelayed());
		// The arrow fades out over half a second while showTextDelayed waits that same half second
		// before fading the digit in, so the two never overlap.
		arrow.CrossFadeAlpha(0,0.5f, true);
		lastTime = Time.time;
		isAnimated = true;
	}

	/// <summary>
	/// Fades the count-down text in after a short delay.
	/// </summary>
	IEnumerator showTextDelayed()
	{
		yield return new WaitForSeconds(0.5f);
		text.CrossFadeAlpha(1,0.5f, true);
	}

	/// <summary>
	/// Goes the after pause.
	/// </summary>
	public void GoAfterPause()
	{
		Time.timeScale = 1;
		// A near-zero scale hides the button visually while leaving it active.
		transform.localScale = new Vector3(0.001f,0.001f,1);
		isPaused = false;
	}

	/// <summary>
	/// Go this instance.
	/// </summary>
	void Go()
	{
		GameManager.Instance.StartGame();
	}

	/// <summary>
	/// Lates the update.
	/// </summary>
	void LateUpdate () 
	{
		if(isAnimated)
		{
			// Each step waits one full second of Time.time; with COUNT at 3 the text shows 3, 2,
			// 1, 0, playing timer_1 at 2, timer_2 at 1 and timer_start at 0, so the game starts
			// about three seconds after InitCountDown.
			if(Time.time - lastTime >= 1)
			{
				count--;
				text.text = count.ToString();
				if(count == 0)
				{
					SoundEventManager.I.Play(timer_start,0);
					// isAnimated is cleared first so no further steps run; Go runs only once the
					// reverse tween finishes.
					isAnimated = false;
					ts.OnFinish = Go;
					ts.PlayReverse();
				}
				else if(count == 1)
					SoundEventManager.I.Play(timer_2,0);
				else if(count == 2)
					SoundEventManager.I.Play(timer_1,0);
				lastTime = Time.time;
			}
		}
	}
}
