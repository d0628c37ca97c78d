/*
 * Exposes the size of this object's RectTransform rect as screenSize, through a lazily found
 * instance that Racket uses to clamp its movement.
 */
using UnityEngine;

public class NFO : MonoBehaviour {

    // Use this for initialization
    RectTransform rt;
    void Awake () {
        rt = GetComponent<RectTransform>();
    }
	
	void Start () {
	
	}
    private static NFO instance;
    public static NFO Instance {
        get {
            if (instance == null) instance = FindObjectOfType(typeof(NFO)) as NFO;
            return instance;
        }
    }

    public Vector2 screenSize { get { return rt.rect.size; } }
}
