/*
 * Destroys its game object in Awake when the Android flag is set and the app runs on Android; the
 * other platform flags have no effect.
 */
using UnityEngine;

public class KillMeIfNecessary : MonoBehaviour {

    public bool KillMeIfIOS;
    public bool KillMeIfAndroid;
    public bool KillMeIfWP8;
    public bool KillMeIfWin8;
    public bool KillMeIfMacOS;

    void Awake() {
        if (KillMeIfIOS){
        }
        if (KillMeIfAndroid && Application.platform == RuntimePlatform.Android)
        {
            DestroyImmediate(this.gameObject);
        }
        if (KillMeIfWP8){
        }
        if (KillMeIfWin8){
        }
        if (KillMeIfMacOS){
        }
    }
}
