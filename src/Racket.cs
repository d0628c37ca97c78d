/*
 * Moves the racket with the pointer drag. LateUpdate turns each frame's pointer movement into a
 * target, clamped to the screen width and to a y between minus half and plus a sixth of the screen
 * height. Update then lerps toward that target while checking the ball. checkBall snaps the ball
 * on top and bounces it when it meets the racket from above, and holds it below when the racket
 * rises under a ball that came in from the side. Show tweens the racket in and enables movement
 * once the tween ends; Hide stops movement and plays a square burst.
 */
using UnityEngine;

public class Racket : MonoBehaviour {

    public bool canMove;
    private TweenPosition tp;
    private RectTransform rt;
    Vector3 lastCursor = Vector3.zero;
    public Ball ball;

    bool isFalling;
    Vector3 fromPosition = Vector3.zero;
    Vector3 toPosition = Vector3.zero;


    /// <summary>
    /// A lerp of -1 means no move is in progress; LateUpdate sets it to 0 to start one.
    /// </summary>
    float lerp = -1;

    void Awake() {
        Input.multiTouchEnabled = false;
        rt = GetComponent<RectTransform>();
        tp = GetComponent<TweenPosition>();
    }

    void Start() {
    }

    void Update() {
        if ((fromPosition != toPosition) && lerp != -1) {
            // The step uses fixedDeltaTime rather than the frame time: at 0.02 each frame adds
            // 1.6, so a move completes in a single Update, since Vector3.Lerp clamps to 1.
            lerp += 80 * Time.fixedDeltaTime;
            transform.localPosition = Vector3.Lerp(fromPosition, toPosition, lerp);
            checkBall();
            if (lerp >= 1) {
                // Making toPosition equal fromPosition stops further updates until the next drag.
                toPosition = fromPosition;
                lerp = -1;
            }
        }
    }

    public void Init() {
        gameObject.SetActive(true);
        isFalling = false;
    }

    private void checkBall() {
        // overTrue means the ball's centre x lies within the racket's horizontal extent.
        bool overTrue = true;
        if (transform.localPosition.x + rt.rect.width / 2 < ball.transform.localPosition.x) {
            overTrue = false;
        }
        else if (transform.localPosition.x - rt.rect.width / 2 > ball.transform.localPosition.x) {
            overTrue = false;
        }

        // When the racket top reaches the ball's bottom while the ball is outside horizontally,
        // isFalling is set and stays set while the ball remains over the racket, so a ball that
        // came in from the side is not bounced. The flag clears once the racket is below the ball
        // again.
        if (transform.localPosition.y + rt.rect.height / 2 >= ball.transform.localPosition.y - ball.GetComponent<RectTransform>().rect.width / 2) {
            if (!overTrue)
                isFalling = true;
            if (isFalling && overTrue)
                isFalling = true;
        } else {
            isFalling = false;
        }

        if(transform.localPosition.y + rt.rect.height > ball.transform.localPosition.y - ball.GetComponent<RectTransform>().rect.height / 2 && !isFalling && overTrue){
            // Rests the ball on top, at the racket y plus its full height plus half the ball
            // height, before bouncing it.
            ball.transform.localPosition = new Vector3(ball.transform.localPosition.x,
                                                             transform.localPosition.y + ball.GetComponent<RectTransform>().rect.height / 2 + rt.rect.height,
                                                             ball.transform.localPosition.z);
            ball.Bounce(this.gameObject, 0.5f);
        }else if(transform.localPosition.y <ball.transform.localPosition.y + ball.GetComponent<RectTransform>().rect.height / 2 && isFalling && overTrue) {
            // A falling ball over the racket is held half its height below the racket's y.
            ball.transform.localPosition = new Vector3(ball.transform.localPosition.x,
                                                             transform.localPosition.y - ball.GetComponent<RectTransform>().rect.height / 2,
                                                             ball.transform.localPosition.z);

        }

    }

    void LateUpdate() {
        if (!canMove) return;
        if(Input.GetButtonDown("Fire1")) {
            // The press frame only records the start point, so movement is measured from there on
            // the following frames.
            lastCursor = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        }else
        if (Input.GetButton("Fire1")){
            Vector3 cur = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            if(cur != lastCursor) {
                Vector2 v = new Vector2(cur.x - lastCursor.x, cur.y-lastCursor.y);
                lastCursor = cur;
                fromPosition = transform.localPosition;
                // Converts the world-space delta into the parent's local space before adding it to
                // the position.
                toPosition = fromPosition + transform.parent.InverseTransformVector(v);
                if (toPosition.x >= NFO.Instance.screenSize.x / 2) {
                    toPosition.x = NFO.Instance.screenSize.x / 2;
                }
                else if (toPosition.x <= -NFO.Instance.screenSize.x / 2) {
                    toPosition.x = -NFO.Instance.screenSize.x / 2;
                }
                if (toPosition.y >= NFO.Instance.screenSize.y / 6) {
                    toPosition.y = NFO.Instance.screenSize.y / 6;
                }else if(toPosition.y <= -NFO.Instance.screenSize.y / 2) {
                    toPosition.y = -NFO.Instance.screenSize.y / 2;
                }
                lerp = 0;
             }
        }
    }

    public float width { get { return rt.rect.width; } }
    public void Show() {
        tp.Reset();
        tp.OnFinish = delegate() {
            // canMove turns on only after the entry tween finishes.
            canMove = true;
        };
        tp.Play();
    }

    public void Hide() {
        canMove = false;
        lerp = -1;
        ParticleManager.Instance.PlaySquare(transform.position, GetComponent<UnityEngine.UI.Image>().color, 1);
        // Parks the racket 100 units below its anchor after the burst.
        rt.anchoredPosition = new Vector2(0, -100);
    }
}
