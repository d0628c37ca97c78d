/*
 * Sizes a sibling BoxCollider2D or CircleCollider2D to this RectTransform's rect, enlarged by
 * pourcent percent of the width. It runs once each time the update flag is set, also in the
 * editor.
 */
using UnityEngine;

[UnityEngine.ExecuteInEditMode]
public class ColliderSize : MonoBehaviour {

    public int pourcent;
    public bool update;
    private RectTransform t;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
        if (update) {
            if (t == null) t = GetComponent<RectTransform>();
            if (GetComponent<BoxCollider2D>() != null) {
                GetComponent<BoxCollider2D>().offset = new Vector2(t.rect.width/ t.anchorMax.x, t.rect.height / 2);
                // Both axes grow by pourcent percent of the width: width 200, height 100 and
                // pourcent 10 give 220 by 120.
                GetComponent<BoxCollider2D>().size = new Vector2(t.rect.width + (t.rect.width * pourcent) / 100,
                                                             t.rect.height + (t.rect.width * pourcent) / 100);
            }
            if (GetComponent<CircleCollider2D>() != null) {
                // Shifts the circle centre from the pivot to the rect centre: pivot (0,0) on a 100
                // wide rect gives x 50.
                GetComponent<CircleCollider2D>().offset = new Vector2(t.rect.width*(0.5f-t.pivot.x), t.rect.height*(0.5f-t.pivot.y));
                GetComponent<CircleCollider2D>().radius = t.rect.width/2 + (t.rect.width * pourcent) / 100;
            }
            // Clearing the flag makes the resize one-shot until it is set again.
            update = false;
        }
	}
}
