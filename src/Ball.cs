/*
 * Drives the player's ball: it starts at the play button, Play hands it to physics, racket and
 * border contacts add impulses, and entering a gameover trigger ends the game once. A racket hit
 * deflects the ball by an angle proportional to where it struck the racket, and a bounce is scored
 * when the racket contact ends. Theme changes from ThemeManager swap its skin, toggle a gold
 * sparkle effect and tint its trail.
 */
using UnityEngine;
using UnityEngine.UI;

public class Ball : MonoBehaviour
{
    private Rigidbody2D mRigidbody;

    private Vector2 startPosition;

    public Transform playBtn;

    [Header("Références")]
    public Image img;
    public Image imgSkin;

    [Header("Sounds")]
    public RefAudioClip bounceRacketSound;
    public RefAudioClip bounceOtherSound;

    [Header("Particule")]
    public ParticleSystem blingbling;
    public TrailRenderer trail;

    float racketForce = 1.8f;
    float borderForce = .25f;
    private float racketAngle = 30f;

    private bool loose;
    private RectTransform _rt;

    public Tween ts;

    private bool blingblingActive;
    private bool enter;

    void Awake()
    {
        // Assignment with = replaces any handler already held in OnThemeChange rather than adding
        // to it.
        ThemeManager.Instance.OnThemeChange = themeChange;
        mRigidbody = GetComponent<Rigidbody2D>();
        _rt = GetComponent<RectTransform>();
    }

    public RectTransform rt{get{return _rt;}}

    // Use this for initialization
    void Start()
    {
        // The ball starts hidden, sparkle included; Show makes it visible again.
        img.gameObject.SetActive(false);
        gameObject.SetActive(false);
        blingbling.gameObject.SetActive(false);

        Init();
    }

    private void themeChange(Theme t)
    {
        if(t.img != null)
        {
            imgSkin.gameObject.SetActive(true);
            imgSkin.sprite = t.img;
        }
        else
        {
            imgSkin.gameObject.SetActive(false);
        }

        if (t.title == "gold")
        {
            blingbling.gameObject.SetActive(true);
            blingbling.Play();

            blingblingActive = true;
        }
        else
        {
            blingbling.gameObject.SetActive(false);
            blingblingActive = false;
        }

        // The trail takes the theme's third color at 20% alpha.
        Color color = t.co[2];
        color.a = .2f;
        trail.material.SetColor("_TintColor",color);
    }

    void OnEnable()
    {
        // Each time the ball is enabled, the current theme is reapplied, so changes made while it
        // was inactive take effect.
        themeChange(ThemeManager.Instance.themes[Common.Instance.currentTheme]);
    }

    public void Show()
    {
        img.gameObject.SetActive(true);
        gameObject.SetActive(true);

        // The sparkle returns only if the last theme applied was gold.
        if (blingblingActive)
            blingbling.gameObject.SetActive(true);
        else
            blingbling.gameObject.SetActive(false);
    }

    public void Hide()
    {
        img.gameObject.SetActive(false);
        gameObject.SetActive(false);
        blingbling.gameObject.SetActive(false);
    }

    public void Init()
    {
        // The ball is placed at the play button in world space, then pushed 10 units back along
        // local z.
        transform.position = playBtn.position;
        transform.localPosition = transform.localPosition + new Vector3(0, 0, -10);
        loose = false;
    }

    public void Play()
    {
        mRigidbody.isKinematic = false;
    }

    public void Loose()
    {
        // Making the body kinematic freezes the ball before the game ends.
        mRigidbody.isKinematic = true;
        GameManager.Instance.EndGame();
    }

    public void Bounce(GameObject racket,float f)
    {
        OnRacketCollision(racket, f);
    }

    void OnCollisionEnter2D(Collision2D col)
    {
        // Enter uses a 1.5 multiplier and arms enter; Stay reapplies 0.5 on every physics step
        // while touching; sound and score come only on exit after an enter, so one touch counts
        // once.
        if (col.gameObject.tag == "racket")
        {
            enter = true;
            OnRacketCollision(col.gameObject, 1.5f);
        }
        else if (col.gameObject.tag.StartsWith("border"))
        {
            OnBorderCollision(col.gameObject);
        }
    }

    void OnCollisionExit2D(Collision2D col)
    {
        if (col.gameObject.tag == "racket" && enter)
        {
            enter = false; 
            SoundEventManager.I.PlayMulti(bounceRacketSound);
            GameManager.Instance.score.incrementRebond();
        }
    }

    void OnCollisionStay2D(Collision2D col)
    {
        if(col.gameObject.tag == "racket")
        {
            OnRacketCollision(col.gameObject,.5f);
        }
        else if(col.gameObject.tag.StartsWith("border"))
        {
            OnBorderCollision(col.gameObject);
        }
    }

    void OnRacketCollision(GameObject racket,float f)
    {
        // A racket below the ball pushes up, otherwise down. The tilt is racketAngle times the
        // offset over half the racket width: diff = -width/2 gives -1, so -30 degrees about the
        // racket's forward axis. The impulse is 1.8 * f * 2, which is 5.4 on first contact.
        if(racket.transform.localPosition.y < transform.localPosition.y)
        {
            float diff = (racket.transform.localPosition.x - transform.localPosition.x);
            float size = racket.GetComponent<Racket>().width;
            Vector3 direction = Quaternion.AngleAxis(racketAngle*(diff*2)/size, racket.transform.forward)*Vector3.up;
            mRigidbody.AddForce(direction*racketForce*f*2, ForceMode2D.Impulse);

            ts.Play();
        }
        else
        {
            float diff = (racket.transform.localPosition.x - transform.localPosition.x);
            float size = racket.GetComponent<Racket>().width;
            Vector3 direction = Quaternion.AngleAxis(racketAngle*(diff*2)/size, racket.transform.forward)*Vector3.down;
            mRigidbody.AddForce(direction*racketForce*f*2, ForceMode2D.Impulse);

            ts.Play();
        }
    }

    /// <summary>
    /// Each border pushes the ball back with a 0.25 impulse along its own axes; a tag that starts
    /// with "border" but matches none of these adds no force.
    /// </summary>
    void OnBorderCollision(GameObject border)
    {
        if (border.tag == "borderTop")
        {
            mRigidbody.AddForce(-border.transform.up*borderForce, ForceMode2D.Impulse);
        }
        else if (border.tag == "borderRight")
        {
            mRigidbody.AddForce(-border.transform.right*borderForce, ForceMode2D.Impulse);
        }
        else if (border.tag == "borderLeft")
        {
            mRigidbody.AddForce(border.transform.right*borderForce, ForceMode2D.Impulse);
        }
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        // The loose flag lets Loose and EndGame run only once until Init clears it.
        if(col.gameObject.tag == "gameover" && !loose)
        {
            loose = true;
            Loose();
        }
    }

    void Update()
    {
        // Vertical speed is clamped to ±5 every frame, while horizontal speed stays unbounded.
        Vector2 velocity = mRigidbody.velocity;
        velocity.y = Mathf.Clamp(velocity.y, -5f, 5f);
        mRigidbody.velocity = velocity;
    }
}
