/*
 * Keeps a connect/disconnect label in step with the Facebook plugin's login state. OnEnable sets
 * the label from isConnected. OnClick logs out and flips the label at once, or starts a login
 * whose success callback flips it.
 */
using UnityEngine;
using UnityEngine.UI;

public class FbDeconnection : MonoBehaviour
{
    public Text lbl;

    void Start ()
    {
    }

    void Update ()
    {

    }

    void OnEnable ()
    {
        Debug.Log ("FacebookPlugin.Instance.isConnected : " + FacebookPlugin.Instance.isConnected);
        changeState (FacebookPlugin.Instance.isConnected);
    }

    public void changeState (bool state)
    {
        if (state) {
            lbl.text = TextManager.translate ["res_google_disconnect"].ToUpper ();
        } else {
            lbl.text = TextManager.translate ["res_google_connect"].ToUpper ();
        }
    }

    public void OnClick ()
    {
        if (FacebookPlugin.Instance.isConnected) {
            FacebookPlugin.Instance.Logout ();
            changeState (false);
        } else {
            // In this branch the label only switches to the disconnect text once LoginSuccess is
            // called back.
            FacebookPlugin.Instance.Login (LoginSuccess, null);
        }
    }

    void LoginSuccess (string response)
    {
        changeState (true);
    }
}
