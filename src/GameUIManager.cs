/*
 * Switches the full-screen panels of the menu and the game, and routes the back key. One Panel is
 * held in current. Each navigation method hides it, sets banner visibility, shows or hides the
 * play button, stores the new panel and shows it half a second later through showCurrent. back
 * maps each panel to where the key should lead, and during play toggles pause on the StartButton
 * instead. Start does first-launch setup once and then opens the home panel.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Game UI manager.
/// </summary>
public class GameUIManager : MonoBehaviour 
{
	/// <summary>
	/// The _instance.
	/// </summary>
	private static GameUIManager _instance;
	/// <summary>
	/// Gets the instance.
	/// </summary>
	/// <value>The instance.</value>
	public static GameUIManager Instance{ get{ return _instance;} }

	/// <summary>
	/// The play button.
	/// </summary>
	[Header("Références")]
	public StartButton playBtn;

	/// <summary>
	/// The game UI panel.
	/// </summary>
	[Header("Panels")]
	public Panel gameUIPanel;
	/// <summary>
	/// The home panel.
	/// </summary>
	public Panel homePanel;
	/// <summary>
	/// The game over panel.
	/// </summary>
	public Panel gameOverPanel;
	/// <summary>
	/// The shop panel.
	/// </summary>
	public Panel shopPanel;
	/// <summary>
	/// The settings panel.
	/// </summary>
	public Panel settingsPanel;
	/// <summary>
	/// The GPG panel.
	/// </summary>
	public Panel GPGSPanel;
	/// <summary>
	/// The quit panel.
	/// </summary>
	public Panel quitPanel;
	/// <summary>
	/// The gift panel.
	/// </summary>
	public Panel giftPanel;
	/// <summary>
	/// The current.
	/// </summary>
	public Panel current;

	/// <summary>
	/// The play button shown.
	/// </summary>
	private bool playBtnShown = false;

	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake()
	{
		// A second copy destroys itself and its object, so Instance keeps pointing at the first.
		if(_instance != null && _instance != this) 
		{
			Destroy(this);
			Destroy(this.gameObject);
			return;
		} 
		else 
		{
			_instance = this;
		}
	}

	/// <summary>
	/// Lates the update.
	/// </summary>
	void LateUpdate () 
	{
		// back ignores the key while a panel is moving or PopUp.isOpen is true, leaving it to
		// PopUp's own handler.
		if(Input.GetKeyDown(KeyCode.Escape))
			back();
	}
	
	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start () 
	{
		// Runs only while Common.firstLaunch is false and then sets it: it starts the gift timer
		// from now, asks for sign-in if needed and marks theme 0 as unlocked.
		if(!Common.Instance.firstLaunch)
		{
			Common.Instance.nextGift = System.DateTime.Now;
			if(!PluginScript.Instance.isSignedIn())
				PluginScript.Instance.GPGSLogin();
			Common.Instance._themes[0] = true;
			PluginScript.Instance.track("New User");
			Common.Instance.firstLaunch = true;
		}
		PluginScript.Instance.showPromo();
		PluginScript.Instance.track("Launch");
		// current may still be null here; Home checks for that, while the other navigation methods
		// expect current to be set.
		Home();
	}
	
	/// <summary>
	/// Gets the current panel.
	/// </summary>
	/// <value>The current panel.</value>
	public string currentPanel
	{
		get{return current.gameObject.name;}
	}

	/// <summary>
	/// Play this instance.
	/// </summary>
	public void Play()
	{
		Ads.Banner.Hide();
		// CountDownPlayBtn acts only if the play button is shown, as it is after Home or GameOver,
		// so Play from those panels starts the countdown.
		CountDownPlayBtn();
		current.Hide();
		current = gameUIPanel;
		// The new panel appears 0.5 s later, giving the old panel's Hide time to run first.
		StartCoroutine(showCurrent());
	}

	/// <summary>
	/// Home this instance.
	/// </summary>
	public void Home()
	{
		Ads.Banner.Hide();
		if(current != null)
			current.Hide();
		ShowPlayBtn();
		current = homePanel;
		StartCoroutine(showCurrent());
		PluginScript.Instance.track("Home");
	}

	/// <summary>
	/// Games the over.
	/// </summary>
	public void GameOver()
	{
		Ads.Banner.Show();
		current.Hide();
		ShowPlayBtn();
		current = gameOverPanel;
		StartCoroutine(showCurrent());
		PluginScript.Instance.track("GameOver");
		Resources.UnloadUnusedAssets();
	}

	/// <summary>
	/// Settings this instance.
	/// </summary>
	public void Settings()
	{
		Ads.Banner.Show();
		current.Hide();
		HidePlayBtn();
		current = settingsPanel;
		StartCoroutine(showCurrent());
		PluginScript.Instance.track("Home/Settings");
	}

	/// <summary>
	/// Shop this instance.
	/// </summary>
	public void Shop()
	{
		Ads.Banner.Show();
		current.Hide();
		HidePlayBtn();
		current = shopPanel;
		StartCoroutine(showCurrent());
		PluginScript.Instance.track("GameOver/Shop");
	}

	/// <summary>
	/// GPGS this instance.
	/// </summary>
	public void GPGS()
	{
		Ads.Banner.Show();
		current.Hide();
		HidePlayBtn();
		current = GPGSPanel;
		StartCoroutine(showCurrent());
		PluginScript.Instance.track("Home/GPGS");
	}

	/// <summary>
	/// Quit this instance.
	/// </summary>
	public void Quit()
	{
		Ads.Banner.Show();
		current.Hide();
		HidePlayBtn();
		current = quitPanel;
		StartCoroutine(showCurrent());
		PluginScript.Instance.track("Quit");
	}

	/// <summary>
	/// Gift this instance.
	/// </summary>
	public void Gift()
	{
		Ads.Banner.Show();
		current.Hide();
		HidePlayBtn();
		current = giftPanel;
		StartCoroutine(showCurrent());
		PluginScript.Instance.track("Gift");
	}

	/// <summary>
	/// Counts down play button.
	/// </summary>
	void CountDownPlayBtn()
	{
		// playBtnShown mirrors whether the button is up, so Show and Hide are skipped when already
		// in that state, and the countdown starts only from a shown button and marks it no longer
		// shown.
		if(!playBtnShown)
			return;
		playBtnShown = false;
		playBtn.StartCountdown();
	}

	/// <summary>
	/// Shows the play button.
	/// </summary>
	void ShowPlayBtn()
	{
		if(playBtnShown)
			return;
		playBtnShown = true;
		playBtn.Show();
	}

	/// <summary>
	/// Hides the play button.
	/// </summary>
	void HidePlayBtn()
	{
		if(!playBtnShown)
			return;
		playBtnShown = false;
		playBtn.Hide();
	}

	/// <summary>
	/// Back this instance.
	/// </summary>
	public void back()
	{
		if(Panel.isMoving || PopUp.Instance.isOpen)
			return;
		// In game, back toggles pause: if paused, GoAfterPause resumes play; otherwise Pause
		// freezes it.
		if(current.name == gameUIPanel.name)
		{
			if(playBtn.isPaused)
				playBtn.GoAfterPause();
			else
				playBtn.Pause();
			return;
		}
		// Mapping: game over starts a new round, shop and gift lead to game over, settings,
		// services and quit lead home, and home leads to the quit panel; the target method hides
		// current again.
		current.Hide();
		if(current.name == gameOverPanel.name)
			Play();
		else if(current.name == settingsPanel.name)
			Home();
		else if(current.name == shopPanel.name)
			GameOver();
		else if(current.name == GPGSPanel.name)
			Home();
		else if(current.name == homePanel.name)
			Quit();
		else if(current.name == quitPanel.name)
			Home();
		else if(current.name == giftPanel.name)
			GameOver();
	}

	/// <summary>
	/// Shows the current panel after a short delay.
	/// </summary>
	IEnumerator showCurrent()
	{
		yield return new WaitForSeconds(0.5f);
			// current is read when the delay ends, so if two navigations happen within 0.5 s both
			// coroutines show the latest panel.
			current.Show();
	}
}
