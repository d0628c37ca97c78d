using UnityEngine;

public class SoundSlider : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public float OnChange
	{
		get 
		{
			return Common.Instance.soundVolume;
		}
		set
		{
			Common.Instance.soundVolume = value;
		}
	}

    private void OnEnable()
    {
		GetComponent<UnityEngine.UI.Slider> ().value = Common.Instance.soundVolume;
    }
}
