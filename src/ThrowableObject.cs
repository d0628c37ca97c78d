/*
 * A projectile that waits kinematic, as a trigger, at its start position. It is launched toward
 * the ball with an impulse of the shared FORCE and returns to its start when it leaves a collider
 * tagged throwableObjectCollider. Hitting anything not on the throwableObject layer raises its
 * gravity scale from 0.1 to 1.
 */
using UnityEngine;

public class ThrowableObject : MonoBehaviour {

    private Rigidbody2D mRigidbody;
    private Vector2 initPos;
    public static float FORCE;

    public RefAudioClip bounceSound;
    public RefAudioClip launchSound;

    void Awake() {
        mRigidbody = GetComponent<Rigidbody2D>();
    }

    // Use this for initialization
    void Start() {

    }

    public void Init(Vector2 pos) {
        initPos = pos;
        mRigidbody.isKinematic = true;
        mRigidbody.velocity = Vector2.zero;
        GetComponent<RectTransform>().anchoredPosition = pos;
        mRigidbody.gravityScale = 0.1f;
        GetComponent<Collider2D>().isTrigger = true;
    }

    public void ReInit() {
        Init(initPos);
    }

    public void ThrowMe() {

        Vector3 difference = GameManager.Instance.ball.transform.position- transform.position;
        difference.Normalize();
        float rotationZ = Mathf.Atan2(difference.y, difference.x) * Mathf.Rad2Deg;
        // Atan2 measures the angle from the x axis, so subtracting 90 degrees points the object's
        // up axis at the ball.
        transform.rotation = Quaternion.Euler(0, 0, rotationZ - 90);

        // Turning off kinematic and trigger hands the object to physics so it can move and
        // collide.
        mRigidbody.isKinematic = false;
        GetComponent<Collider2D>().isTrigger = false;
        mRigidbody.AddForce(transform.up * FORCE,ForceMode2D.Impulse);
        SoundEventManager.I.PlayMulti(launchSound,0.5f);
    }

    private void OnTriggerExit2D(Collider2D col) {
        // Leaving the tagged collider puts the object back at the start position saved by Init,
        // ready for another throw.
        if (col.gameObject.tag == "throwableObjectCollider") {
            ReInit();
        }
    }

    private void OnCollisionEnter2D(Collision2D col) {

        if (LayerMask.NameToLayer("throwableObject") == col.gameObject.layer)
            return;

        mRigidbody.gravityScale = 1f;
    }
}
