/*
 * Pooled obstacle that falls across the screen: fall scales it, places it at an x, and tweens it
 * to below the screen bottom, sometimes spinning or drifting sideways once the distance score is
 * high enough. It is solid while falling and a trigger when idle; when its tween ends or it is
 * exploded, onFinish resets it to the container origin as idle. Static fields shared by every
 * instance hold the speed factor, the count of falling objects, and the rotate and move switches.
 */
using UnityEngine;
using UnityEngine.UI;

public class FixeObject : MonoBehaviour
{
    public static float SPEED = 1;
    public static int VISIBLE_OBJECT;
    public static bool CAN_ROTATE;
    public static bool CAN_MOVE;

    public FixeObjectType type;
    public RefAudioClip smashSound;

    public bool isFalling
    {
        get { return _isFalling; }
    }

    protected bool _isFalling;
    protected Collider2D collider;

    protected TweenPosition tp;
    protected TweenRotation tr;

    protected RectTransform rt;

    private bool init;

    void Awake()
    {
        initComponent();
    }

    private void initComponent()
    {
        // This guard wires the components and the OnFinish hook only once, whichever of Awake or
        // Init runs first.
        if (init)
            return;
        init = true;

        collider = GetComponent<Collider2D>();
        rt = GetComponent<RectTransform>();
        tp = GetComponent<TweenPosition>();
        tr = GetComponent<TweenRotation>();

        tp.OnFinish = onFinish;
    }

    public void Init()
    {
        initComponent();

        rt.anchoredPosition = Vector2.zero;
        tr.effect = Tween.Effect.None;
        collider.isTrigger = true;
        gameObject.SetActive(true);
    }

    public void fall(float x, float size)
    {
        RectTransform cont = transform.parent.GetComponent<RectTransform>();
        if (CAN_ROTATE)
        {
            // r is drawn from [0, distance), so with distance 1000 rotation (r > 500) starts about
            // half the time and movement (r > 1000) never starts.
            int r = Random.Range(0, GameManager.Instance.score.distance);
            if (r > Game.MAX_SCORE_ROTATE)
            {
                tr.effect = Tween.Effect.Loop;
                tr.Play();
            }
        }
        else
        {
            tr.effect = Tween.Effect.None;
        }



        rt.localScale = new Vector3(size, size, 1);
        rt.anchoredPosition = new Vector2(x, rt.anchoredPosition.y);

        float toX = x;

        if (CAN_MOVE)
        {
            int r = Random.Range(0, GameManager.Instance.score.distance);
            if (r > Game.MAX_SCORE_MOVE)
            {
                // The target x range depends on the container's anchor: left anchor 0..800, centre
                // -400..400, right -800..0.
                if (cont.anchorMax.x == 0)
                {
                    toX = Random.Range(0f, 800f);
                }
                else if (cont.anchorMax.x == .5f)
                {
                    toX = Random.Range(-400f, 400f);
                }
                else if (cont.anchorMax.x == 1)
                {
                    toX = Random.Range(-800f, 0);
                }
            }
        }

        tp.from = rt.anchoredPosition;
        // The end y subtracts the container's y and the object's height from the screen height,
        // which puts the object below the bottom edge.
        tp.to = new Vector2(toX, -NFO.Instance.screenSize.y - transform.parent.GetComponent<RectTransform>().anchoredPosition.y - rt.rect.height);
        tp.delay = 0;
        // SPEED 2 halves the tween time to 50.
        tp.time = (100 / SPEED);

        _isFalling = true;
        VISIBLE_OBJECT++;
        collider.isTrigger = false;
        tp.Play();
    }

    void onFinish()
    {
        tr.Stop();
        tp.Stop();

        Init();

        _isFalling = false;
        VISIBLE_OBJECT--;
        collider.isTrigger = true;
    }

    void OnCollisionEnter2D(Collision2D col)
    {
        if (col.gameObject.tag == "ball")
        {
            // Impact strength is the relative speed clamped to 1..4.
            Explose(Mathf.Clamp(col.relativeVelocity.magnitude, 1f, 4f));
            SoundEventManager.I.PlayMulti(smashSound);
        }
    }

    public void Explose(float force)
    {
        switch (type)
        {
            case FixeObjectType.Circle:

                ParticleManager.Instance.PlayCircle(transform.position, GetComponent<Image>().color, force);

                break;
            case FixeObjectType.Triangle:

                ParticleManager.Instance.PlayTriangle(transform.position, GetComponent<Image>().color, force);

                break;
        }
        gameObject.SetActive(false);

        // onFinish calls Init, which turns the object back on at the container origin as an idle
        // trigger, ready for reuse.
        onFinish();
    }

}
