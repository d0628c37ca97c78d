/*
 * Drives the free-gift panel. Show draws a reward from Common and resets the box above the screen.
 * The forward transition starts the move clip, and a click plays the closer clip; Open and Explose
 * play the opening and reveal. A positive reward shows as coins, while zero or a negative value
 * picks a theme by its negated index. After the reveal, a coroutine refreshes the remaining wait
 * time every second while the text fades in. A click made before CanClick is remembered and played
 * once clicking is allowed.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Gift : Panel{

    /// <summary>
    /// The new keyword hides the inherited Component.animation member with this cached component.
    /// </summary>
    new Animation animation;
    enum State {
        Falling,
        Moving,
        Opening,
        End

    };
    /// <summary>
    /// Set to End after the reveal; the Escape check in Update only tests it.
    /// </summary>
    State state;
    [Space(20)]
    [Header("Animationq")]
    public AnimationClip move, open,explosion,closer;

    [Header("Tween")]
    public Tween inPiece,inTheme,btn,light;

    [Header("RectTransform")]
    public RectTransform gift,top,bottom;

    [Header("Theme")]
    public Image bg1,bg2,ball,motifBall;

    [Header("Text")]
    public Text coinText,textTime;

    [Header("Color")]
    public Image giftColor;


    [Header("Sound")]
    public RefAudioClip giftExplosion;
    public RefAudioClip giftLoop;
    protected override void Awake() {
        base.Awake();
        animation = GetComponent<Animation>();
        // The template's %1s placeholder is later replaced with the remaining time.
        translate = TextManager.translate["res_free_gift"];
    }

    void Start () {
        Init();
    }
	
	void Update () {
        if (Input.GetKeyDown(KeyCode.Escape) ) {
            if (state == State.End) {
                return;
            }
        }
	}

    protected override void FinishForward(){
        base.FinishForward();
        state = State.Moving;
        animation.Rewind();
        animation.Stop();
        animation.clip = move;
        animation.Rewind();
        animation.Play();
        gift.GetComponent<Button>().interactable = true;
    }

    protected override void FinishReverse() {
        base.FinishReverse();
        // Stops the previous reveal's countdown before resetting the panel.
        StopCoroutine(countDown);
        Init();
    }

    void Init() {
        state = State.Falling;
        animation = GetComponent<Animation>();
        translate = TextManager.translate["res_free_gift"];
        animation.clip = move;
        animation.Rewind();
        canClick = false;
        clicked = false;
        inPiece.gameObject.SetActive(false);
        inTheme.gameObject.SetActive(false);
        btn.gameObject.SetActive(false);
        light.gameObject.SetActive(false);
        gift.gameObject.SetActive(true);
        // Starts the gift 1400 units above its anchor at half scale, ready for the move clip.
        gift.anchoredPosition = new Vector2(0, 1400);
        gift.localRotation = Quaternion.Euler(Vector3.zero);
        gift.localScale = new Vector2(0.5f, 0.5f);

        top.anchoredPosition = Vector2.zero;
        top.localRotation = Quaternion.Euler(Vector3.zero);
        top.localScale = new Vector2(1f, 1f);

        bottom.anchoredPosition = Vector2.zero;
        bottom.localRotation = Quaternion.Euler(Vector3.zero);
        bottom.localScale = new Vector2(1f, 1f);
        textTime.gameObject.SetActive(false);
    }

    public void Closer() {
        gift.GetComponent<Button>().interactable = false;
        animation.Stop();
        animation.clip = closer;
        animation.Rewind();
        animation.Play();
    }

    bool canClick;
    bool clicked;
    public void OnClick() {
        // An early or repeated click disables the button and marks clicked, so that CanClick can
        // play the closer later.
        if (canClick==false || clicked) {
            gift.GetComponent<Button>().interactable = false;
            clicked = true;
        } else Closer();
    }

    public void CanClick() {
        // Once clicking is allowed, a click remembered from earlier triggers Closer at once.
        canClick = true;
        if (clicked) {
            Closer();
        }
    }

    public void CannotClick() {
        canClick = false;
    }

    public void Open() {
        state = State.Opening;
        animation.Stop();
        animation.clip = open;
        animation.Rewind();
        animation.Play();
    }

    public void Explose() {
        SoundEventManager.I.Play(giftExplosion);
        animation.clip = explosion;
        animation.Rewind();
        animation.Play();
        ParticleManager.Instance.PlayGift(transform.position, giftColor.color, 3.0f);

        // A piece above 0 is a coin amount; otherwise -piece indexes ThemeManager's themes, so 0
        // gives theme 0 and -3 gives theme 3.
        if (piece > 0) {
            coinText.text = "+" + piece;
            inPiece.gameObject.SetActive(true);
            inPiece.Play();
        }else {
            Theme t = ThemeManager.Instance.themes[-piece];
            bg1.color = t.co[4];
			bg2.color = t.co[5];
            motifBall.sprite = t.img;
            motifBall.color = t.co[1];
            ball.color = t.co[2];
            inTheme.gameObject.SetActive(true);
            inTheme.Play();
        }
        // Alpha starts at 0 so that LateUpdate can fade the time text in.
        textTime.canvasRenderer.SetAlpha(0);
        textTime.gameObject.SetActive(true);
        // The enumerator is stored so that FinishReverse can stop it.
        StartCoroutine(countDown = timeCountDown());

        btn.gameObject.SetActive(true);
        light.gameObject.SetActive(true);
        btn.Play();
        SoundEventManager.I.PlayLoop(giftLoop);
        state = State.End;
    }
    int piece;
    string translate;
    IEnumerator countDown;
    public override void Hide() {
        // Stops the gift loop sound and deactivates the panel directly, without calling the base
        // Hide.
        SoundEventManager.I.StopLoop(giftLoop,0.8f);
        isShown = false;
        gameObject.SetActive(false);
    }

    public override void Show() {
        // The reward is drawn before Init so that Explose knows what to reveal.
        piece = Common.Instance.getGift();
        Init();
        base.Show();
    }

    public void afterExplosion() {
        gift.gameObject.SetActive(false);
    }

    void LateUpdate() {
        if (textTime.gameObject.activeSelf) {
            // Alpha rises by the frame time, so the fade takes about one second.
            if(textTime.canvasRenderer.GetAlpha()<1)
            textTime.canvasRenderer.SetAlpha(textTime.canvasRenderer.GetAlpha()+Time.deltaTime);
        }
    }

    IEnumerator timeCountDown() {
        // Refreshes once per second while Common reports time left; afterwards the text keeps its
        // last value.
        while(Common.Instance.restTime.TotalSeconds > 0) {

            textTime.text = translate.Replace("%1s", Common.Instance.restTimeString).ToUpper();
            yield return new WaitForSeconds(1);
        }
        yield return 0;
    }
}
