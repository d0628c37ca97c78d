/*
 * Shows one modal pop-up at a time, the rate request, video offer or tutorial, over a background
 * image on this object. ShowPopUp sets the open flag, hides the ad banner if it was showing and
 * plays the pop-up's Tween forward. HidePopUp plays it backward and, when it finishes, deactivates
 * it, clears the flag and restores the banner. isMoving blocks the back key mid-animation, and
 * GameUIManager reads isOpen to keep its own back handling out of the way.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Pop up.
/// </summary>
public class PopUp : MonoBehaviour 
{
	/// <summary>
	/// The instance.
	/// </summary>
	private static PopUp instance;
	/// <summary>
	/// Gets the instance.
	/// </summary>
	/// <value>The instance.</value>
	public static PopUp Instance
	{
		get
		{
			// The instance is found on first access with FindObjectOfType and cached, so callers
			// need no scene reference; only an active object can be found this way.
			if(instance == null)
				instance = FindObjectOfType<PopUp>();
			return instance;
		}
	}

	/// <summary>
	/// The ask4rate.
	/// </summary>
	[Header("Reference")]
	public GameObject ask4rate;
	/// <summary>
	/// The watch video.
	/// </summary>
	public GameObject watchVideo;
	/// <summary>
	/// The tutorial.
	/// </summary>
	public GameObject tutorial;

	/// <summary>
	/// The bg.
	/// </summary>
	private Image bg;
	/// <summary>
	/// The need pub.
	/// </summary>
	private bool needPub;
	/// <summary>
	/// The _is open.
	/// </summary>
	private bool _isOpen;
	/// <summary>
	/// Gets a value indicating whether this <see cref="PopUp"/> is open.
	/// </summary>
	/// <value><c>true</c> if is open; otherwise, <c>false</c>.</value>
	public bool isOpen{ get { return _isOpen; } }

	/// <summary>
	/// The is moving.
	/// </summary>
	private bool isMoving;

	/// <summary>
	/// The clicksound.
	/// </summary>
	[Header("Sounds")]
	public RefAudioClip clicksound;
	/// <summary>
	/// The backsound.
	/// </summary>
	public RefAudioClip backsound;

	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake () 
	{
		bg = GetComponent<Image>();
	}

	/// <summary>
	/// Shows the ask4 rate.
	/// </summary>
	public void ShowAsk4Rate()
	{
		ShowPopUp(ask4rate);
	}

	/// <summary>
	/// Hides the ask4 rate.
	/// </summary>
	public void HideAsk4Rate()
	{
		HidePopUp(ask4rate);
		SoundEventManager.I.Play(backsound,0);
	}

	/// <summary>
	/// Shows the watch.
	/// </summary>
	public void ShowWatch()
	{
		// The video offer appears only when an ad is ready; otherwise the call does nothing.
		if(Ads.UnityAds.isReady)
			ShowPopUp(watchVideo);
	}

	/// <summary>
	/// Hides the watch.
	/// </summary>
	public void HideWatch()
	{
		HidePopUp(watchVideo);
		SoundEventManager.I.Play(backsound,0);
	}

	/// <summary>
	/// Tracks the no watch.
	/// </summary>
	public void TrackNoWatch()
	{
		PluginScript.Instance.track("PopUp/NoVideo");
	}

	/// <summary>
	/// Shows the tutorial.
	/// </summary>
	public void ShowTutorial()
	{
		ShowPopUp(tutorial);
	}

	/// <summary>
	/// Hides the tutorial.
	/// </summary>
	public void HideTutorial()
	{
		HidePopUp(tutorial);
	}

	/// <summary>
	/// Shows the pop up.
	/// </summary>
	/// <param name="o">O.</param>
	void ShowPopUp(GameObject o)
	{
		// A request while another pop-up is open is dropped, not queued.
		if(_isOpen)
			return;
		isMoving = true;
		_isOpen = true;
		if(Ads.Banner.isShowing)
		{
			// needPub records that the banner was visible, so HidePopUp shows it again only in
			// that case.
			needPub = true;
			Ads.Banner.Hide();
		}
		bg.enabled = true;
		// The root must be active for the child pop-up and its tween to appear.
		gameObject.SetActive(true);
		Tween ts = o.GetComponent<Tween>();
		o.SetActive(true);
		ts.OnFinish = () => {isMoving = false;};
		ts.Play();
	}

	/// <summary>
	/// Hides the pop up.
	/// </summary>
	/// <param name="o">O.</param>
	void HidePopUp(GameObject o)
	{
		if(!_isOpen)
			return;
		isMoving = true;
		Tween ts = o.GetComponent<Tween>();
		// All state is released in OnFinish, so isOpen stays true during the reverse tween and
		// GameUIManager.back keeps ignoring the key until it ends.
		ts.OnFinish = () => {_isOpen=false;
			o.SetActive(false); bg.enabled = false;
			if(needPub)
				Ads.Banner.Show();
			needPub=false;
			isMoving=false;
		};
		ts.PlayReverse();
	}

	/// <summary>
	/// Closes the open pop up when the back key is pressed.
	/// </summary>
	void LateUpdate () 
	{
		if(Input.GetKeyDown(KeyCode.Escape) && !isMoving)
		{
			if(_isOpen)
			{
				// Only the rate and video pop-ups close on the back key; the tutorial is hidden by
				// StartButton.
				if(ask4rate.activeSelf)
					HideAsk4Rate();
				else if(watchVideo.activeSelf)
					HideWatch();
			}
		}
	}
}
