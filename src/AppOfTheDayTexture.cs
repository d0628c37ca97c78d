/*
 * Shows the app-of-the-day icon on a RawImage and can wire a nearby button to open the promoted
 * app. It registers for the manager's loaded-texture event while enabled.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(RawImage))]
public class AppOfTheDayTexture : MonoBehaviour {

		public bool AutoCallback = true;
		 void Start () {
				if(AutoCallback) {
					Button button = GetComponent<Button>();

					// Looks on this object first, then on its parent.
					if(button == null) button = transform.parent.GetComponent<Button>();
					if(button != null) button.onClick.AddListener(AppOfTheDayU5.Instance.Clicked);
					
					AdvancedButton advButton = GetComponent<AdvancedButton>();
					if(advButton == null) advButton = transform.parent.GetComponent<AdvancedButton>();
					if(advButton != null) advButton.onClick.AddListener(AppOfTheDayU5.Instance.Clicked);
				}
		}

    void OnEnable()
    {
		// addOnLoaded also calls SetTexture right away if the icon is already loaded.
		AppOfTheDayU5.Instance.addOnLoaded (SetTexture);
    }

    void OnDisable()
    {
		AppOfTheDayU5.Instance.onloaded -= SetTexture;
    }


    public void SetTexture(Texture t){


		Debug.Log("AppofthedayTexture set ! " +t);
        GetComponent<RawImage>().enabled =true;
        GetComponent<RawImage>().texture =t;
    }
}
