/*
 * Reflects the game-services sign-in state on the services panel. A single instance subscribes to
 * the sign-in events in Awake. Success runs Connexion, which turns the achievement and leaderboard
 * buttons on, relabels the connect button and submits the saved best score. Failure or cancel runs
 * Deconnexion, which dims those buttons and relabels it the other way. OnEnable re-reads the
 * current state each time the panel opens, so it is correct even if no event fired while the panel
 * was hidden.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// GPGS manager.
/// </summary>
public class GPGSManager : MonoBehaviour 
{
	/// <summary>
	/// The instance.
	/// </summary>
	private static GPGSManager instance;

	/// <summary>
	/// The achievements.
	/// </summary>
	[Header("Buttons")]
	public Button achievements;
	/// <summary>
	/// The leaderboards.
	/// </summary>
	public Button leaderboards;
	/// <summary>
	/// The connect.
	/// </summary>
	public Button connect;

	/// <summary>
	/// The title.
	/// </summary>
	[Header("Texts")]
	public Text title;
	/// <summary>
	/// The connect button text.
	/// </summary>
	public Text conne;

	/// <summary>
	/// The title android.
	/// </summary>
	[Header("Strings")]
	public string titleAndroid;
	/// <summary>
	/// The title iOS.
	/// </summary>
	public string titleIOS;

	/// <summary>
	/// Gets the instance.
	/// </summary>
	/// <value>The instance.</value>
	public static GPGSManager Instance 
	{
		get{ return instance; }
	}

	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake() 
	{
		// A second copy destroys itself before subscribing, so the handlers are registered only by
		// the first instance.
		if(instance != null && instance != this) 
		{
			Destroy(this.gameObject);
			Destroy(this);
			return;
		} 
		else 
		{
			instance = this;
		}

		CollectionEventManager.eventGameServices_onSignInCanceled+=Deconnexion;
		CollectionEventManager.eventGameServices_onSignInFailed+=Deconnexion;
		CollectionEventManager.eventGameServices_onSignInSucceeded+=Connexion;
	}

	/// <summary>
	/// Connexion this instance.
	/// </summary>
	public void Connexion()
	{
		achievements.interactable = true;
		Color c = achievements.image.color;
		c.a = 1;
		achievements.image.color = c;
		
		leaderboards.interactable = true;
		c = leaderboards.image.color ;
		c.a = 1;
		leaderboards.image.color = c;

		// The label names the action now available: a signed-in user sees the disconnect text,
		// taken from the TextManager table and upper-cased.
		conne.text = TextManager.translate["res_google_disconnect"].ToUpper();
		PluginScript.Instance.submitScore("com.renrivan.game.Juggle.BestScore", Common.Instance.bestScore);
	}

	/// <summary>
	/// Deconnexion this instance.
	/// </summary>
	public void Deconnexion()
	{
		achievements.interactable = false;
		Color c = achievements.image.color;
		// Dimmed is half of full (Connexion sets 1); the buttons stay
		// visible but stop taking clicks.
		c.a = .5f;
		achievements.image.color = c;
		
		leaderboards.interactable =false;
		c = leaderboards.image.color ;
		c.a = .5f;
		leaderboards.image.color = c;

		conne.text = TextManager.translate["res_google_connect"].ToUpper();
	}

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start () 
	{
		connect.gameObject.SetActive(true);
		title.text = titleAndroid.ToUpper();
	}

	/// <summary>
	/// Raises the enable event.
	/// </summary>
	void OnEnable()
	{
		// Sign-in state is queried directly from PluginScript rather than cached here.
		if(PluginScript.Instance.isSignedIn())
			Connexion();
		else
			Deconnexion();
	}
}
