/*
 * Collects the handlers wired to UI buttons. Each public handler first returns while a Panel is
 * animating. It then plays a click sound, runs its action, may submit an achievement and sends a
 * tracking key. Several actions are handed to SoundEventManager.I.Play as a callback rather than
 * run directly, while the achievement and tracking calls after it run straight away.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class GameButton : MonoBehaviour {

	[Header ("Sounds")]
	public RefAudioClip click;
	public RefAudioClip back;

	#region Accès aux différents boutons

	public void Facebook ()
	{
		// Panel.isMoving is true while the shared counter of running panel transitions is above
		// zero, so taps made during a show or hide are dropped.
		if (Panel.isMoving)
			return;

		SoundEventManager.I.Play (click, delegate() {
			PluginScript.Instance.showMagmaFacebook ();
		});

        PluginScript.Instance.submitAchievement("com.renrivan.game.Juggle.Social");

        PluginScript.Instance.track("Home/facebook");
    }

    public void MoreGames ()
    {
        if (Panel.isMoving)
			return;

        SoundEventManager.I.Play(click, delegate () {
            PluginScript.Instance.showMoreGames();
        }); 

        PluginScript.Instance.submitAchievement("com.renrivan.game.Juggle.MoreGames");

        PluginScript.Instance.track("Home/MoreGames");
    }

    public void OtherGames ()
    {
        if (Panel.isMoving)
			return;

        SoundEventManager.I.Play(click, delegate () {
            PluginScript.Instance.showOtherGames();
        }); 

        // This submits the same achievement id as MoreGames.
        PluginScript.Instance.submitAchievement("com.renrivan.game.Juggle.MoreGames");

        // The tracking key follows the current panel: "Quit" logs Quit/OtherGames, and any other
        // panel is logged as GameOver/OtherGames.
        if (GameUIManager.Instance.currentPanel == "Quit")
        {
            PluginScript.Instance.track("Quit/OtherGames");
        }
        else {
            PluginScript.Instance.track("GameOver/OtherGames");
        }
        
    }

	public void GameCenter ()
	{
		if (Panel.isMoving)
			return;

		SoundEventManager.I.Play (click, () => {
          GameUIManager.Instance.GPGS();
		});

        PluginScript.Instance.track("Home/GPGS");
    }

	public void NewsLetter ()
	{
		if (Panel.isMoving)
			return;

		SoundEventManager.I.Play (click, delegate() {
			Application.OpenURL (PluginScript.Instance.newsletterURl);
		});

        PluginScript.Instance.submitAchievement("com.renrivan.game.Juggle.NewsLetter");

        PluginScript.Instance.track("Home/NewsLetter");
    }

	public void Privacy ()
	{
		if (Panel.isMoving)
			return;

		SoundEventManager.I.Play (click, delegate() {
			Application.OpenURL ("http://renrivan.com/privacypolicy/");
		});

        PluginScript.Instance.track("Settings/Privacy");

    }

    public void AOTD ()
    {
        if (Panel.isMoving)
			return;

        SoundEventManager.I.Play(click, delegate () {
            AppOfTheDayU5.Instance.Clicked();
        });

        PluginScript.Instance.track("Home/AOTD");
    }

    public void Share ()
    {
        if (Panel.isMoving)
			return;

        SoundEventManager.I.Play(click, delegate () {
            string name = TextManager.translate ["app_name"];
            // %1s becomes the translated app name and %2s the value of googlshare, which is also
            // passed as the last argument; the subject and title take only the name.
            PluginScript.Instance.share(TextManager.translate["res_share"].Replace ("%1s", name).Replace("%2s", PluginScript.Instance.googlshare), 
                TextManager.translate["share_subject"].Replace("%1s", name), 
                TextManager.translate ["share_title"].Replace ("%1s", name), 
                PluginScript.Instance.googlshare);  
        }); 

        PluginScript.Instance.submitAchievement("com.renrivan.game.Juggle.Share");

        PluginScript.Instance.track("Home/Share");
    }

    public void ShareFB ()
    {
		if (Panel.isMoving)
			return;

        // When not connected, this starts a login and returns. The succesLogin callback then calls
        // ShareFB again, which now passes this check and posts.
        if (!FacebookPlugin.Instance.isConnected) {
            FacebookPlugin.Instance.Login (succesLogin, null);
            return;
        }

    	SoundEventManager.I.Play (click, () => {
            // The score's rebond value is read when the sound callback runs and replaces %1s in
            // the caption.
            int rebond = GameManager.Instance.score.rebond;
            string name = TextManager.translate ["app_name"];

			FacebookPlugin.Instance.statusFeed (string.Empty,
				new Uri (PluginScript.Instance.minipage),
				new Uri ("http://m.renrivan.com/i/Juggle/icon512.png"),
                name,
				TextManager.translate ["res_FB_caption"].Replace ("%1s", rebond.ToString ()),
			TextManager.translate ["res_FB_desc"]);
		});
		// Tracking sits outside the callback, so it is sent as soon as the tap is handled on the
		// connected path.
		PluginScript.Instance.track ("GameOver/ShareFB");
	}

    void succesLogin (string s)
    {
        ShareFB ();
    }

	public void Achivements ()
	{
		if (Panel.isMoving)
			return;

        // With no signed-in player nothing happens, not even the click sound; Leaderboards follows
        // the same rule.
        if (PluginScript.Instance.isSignedIn())
        {
			PluginScript.Instance.showAchievements ();
			SoundEventManager.I.Play (click);
			
			PluginScript.Instance.track("GPGS/Achievements");
		}
	}

	public void Leaderboards ()
	{
		if (Panel.isMoving)
			return;

		if (PluginScript.Instance.isSignedIn()) {
			PluginScript.Instance.showLeaderboards ();
			SoundEventManager.I.Play (click);
			
			PluginScript.Instance.track("GPGS/Leaderboard");
		}
	}

	public void Connexion ()
	{
		if (Panel.isMoving)
			return;
        
        // Signed in, it logs out and updates GPGSManager directly. Signed out, it starts a login
        // and leaves the result to other code. The click sound plays in both cases.
        if (PluginScript.Instance.isSignedIn()) {
			PluginScript.Instance.GPGSLogout ();
			GPGSManager.Instance.Deconnexion (); // a sign-out raises no event
			PluginScript.Instance.track("GPGS/Disconnect");
		} else {
			PluginScript.Instance.GPGSLogin ();
			PluginScript.Instance.track ("GPGS/Connect");
		}
			
		SoundEventManager.I.Play (click);
	}

    public void WatchVideo()
    {
        if (Panel.isMoving)
            return;

        Ads.UnityAds.Show ();

        // The ad is shown the same way from both places. Only the tracking key, chosen by whether
        // the popup is open, tells them apart.
        if (PopUp.Instance.isOpen)
        {
            PluginScript.Instance.track("PopUp/WatchVideo");
        }
        else
        {
            PluginScript.Instance.track("Skin/WatchVideo");
        }
    } 
	
    public void Rate ()
    {
        if (Panel.isMoving)
			return;

        // Unlike most handlers, no click sound is played here.
        PluginScript.Instance.rate ();
        PluginScript.Instance.track("RateYes");
    }

    public void QuitYes ()
    {
        if (Panel.isMoving)
			return;

        PluginScript.Instance.track("Quit/Yes");

        // Tracking is sent before Application.Quit, which closes a player build and does nothing
        // in the editor.
        Application.Quit ();
    }

    public void Home ()
    {
        if (Panel.isMoving)
			return;

        GameUIManager.Instance.Home ();
        SoundEventManager.I.Play (click);

        PluginScript.Instance.track("GameOver/Home");
    }


	public void Play ()
    {
        if (Panel.isMoving)
			return;

        // A timeScale of 0 is treated as paused, so the play button resumes through GoAfterPause
        // without sound or tracking; otherwise GameUIManager.Play runs.
        if (Time.timeScale == 0f)
        {
            GameUIManager.Instance.playBtn.GoAfterPause();
        }
        else
        {
            GameUIManager.Instance.Play();
            SoundEventManager.I.Play(click);

            PluginScript.Instance.track("Play");
        }
    }

    public void Settings ()
    {
        if (Panel.isMoving)
			return;

        GameUIManager.Instance.Settings ();
        SoundEventManager.I.Play (click);

        PluginScript.Instance.track("Home/Settings");
    }

    public void Shop ()
    {
        if (Panel.isMoving)
			return;

        GameUIManager.Instance.Shop ();
        SoundEventManager.I.Play (click);

        PluginScript.Instance.track("GameOver/Skin");
    }

    public void Gift ()
    {
        if (Panel.isMoving)
			return;

        GameUIManager.Instance.Gift ();
        SoundEventManager.I.Play (click);

        PluginScript.Instance.track("GameOver/Gift");
    }

    public void Back ()
    {
        if (Panel.isMoving)
			return;

        // Back uses the back clip instead of click, and sends no tracking.
        GameUIManager.Instance.back ();
        SoundEventManager.I.Play (back);
    }
    #endregion
}
