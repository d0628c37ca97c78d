/*
 * Fills the rating prompt's title from translated text on Start, putting the app name in place of
 * %1s, and stores the don't-ask-again toggle on Common.
 */
using UnityEngine;
using UnityEngine.UI;

public class AskForRate : MonoBehaviour
{
    #region Title
    [Header ("Title")]
    public Text rateText;
    #endregion

    private void Start ()
    {
        rateText.text = TextManager.translate ["res_ask4rate"].Replace ("%1s", TextManager.translate ["app_name"]).ToUpper ();
    }

    public void DontAskAgain (bool dontAskAgain)
    {
        Common.Instance.dontAskAgain = dontAskAgain;
    }
}
