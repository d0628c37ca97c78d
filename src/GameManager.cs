/*
 * Runs a round. InitGame resets the racket, score, difficulty, generators and ball. StartGame
 * enables movement and throwing. Update grows the score from speed and elapsed time and raises
 * difficulty about once a second while playing. EndGame stops everything, records score and money,
 * and shows game over. Awake keeps a single instance so other scripts can reach the ball, score
 * and game state. Difficulty is pushed into static fields of FixeObject and ThrowableObject and
 * into the active scrolling background.
 */
using UnityEngine;
using Ads;


public class GameManager:MonoBehaviour{

    [Header("References")]
    public Racket racket;
    private Game _game = new Game();
    private Score _score = new Score();
    public Ball ball;
    public ScoreLabel scoreText;
    [Header("Scroll Background")]
    public BackgroundScroll[] bgScroll;
    int indexBg;
    [Header("Generators")]
    public ThrowObjects throwableGenerator;
    public FixeObjectGenerator fixeObjectGenerator;
    [Header("Sounds")]
    public RefAudioClip gameOverSound;
    private static GameManager _instance;
	public static GameManager Instance { get { return _instance; } }

    void Awake() {
        // A second manager destroys itself and its object, so Instance keeps pointing at the first
        // one.
        if((_instance != null && _instance != this)){
            Destroy(this);
            Destroy(gameObject);
            return;
        }else _instance = this;

        // Score.add calls this hook every playing frame, which keeps the label in step with the
        // bounce count.
        _score.OnRebondChanged = delegate(int t) {
            setScoreText(t);
        };
    }

	public Game game { get { return _game; } }

	public Score score { get { return _score; } }
    bool _isPlaying;
    public bool isPlaying {
        get { return _isPlaying; }
    }
	void Start () {
        changeBackgroundRandom();
    }
    public void InitGame(){
        ParticleManager.Instance.Init();
        changeBackgroundRandom();
        racket.Show();
        racket.Init();
        _score.reset();
        setScoreText(0);
        affectDifficulty();
        throwableGenerator.Init(10);
        fixeObjectGenerator.Init(10);
        ball.Init();
        ball.Show();
    }

    float lastTime, lastTimeD;
    void Update() {

        if (_isPlaying) {
            // Distance grows by speed times the seconds since the last frame: speed 2 over 0.5 s
            // adds 1.
            _score.add(_game.speed * (Time.time - lastTime));
            lastTime = Time.time;
            if (Time.time - lastTimeD >= 1) {
                lastTimeD = Time.time;
                increaseDifficulty();
            }
        }
    }

    public void StartGame() {
        racket.canMove = true;
        _game = new Game();
        ball.Play();
        throwableGenerator.StartThrowObject();
        fixeObjectGenerator.StartFixeObjects();
        _isPlaying = true;
        // Resetting lastTime keeps the first Update from counting time spent before the start.
        lastTime = Time.time;
    }

    public void EndGame() {

        bgScroll[indexBg].ResetSpeed();
        _isPlaying = false;
        throwableGenerator.StopThrowObject();
        fixeObjectGenerator.StopFixeObjecs();
        Common.Instance.bestScore = score.rebond;
        Common.Instance.lastScore = score.rebond;
        // Money is the bounce count divided by 5, rounded up: 12 gives 3 and 0 gives 0.
        Common.Instance.earnMoney(Mathf.CeilToInt(score.rebond / 5f));
        SoundEventManager.I.Play(gameOverSound);
        GameUIManager.Instance.GameOver();
        racket.Hide();
        racket.canMove = false;
        Common.Instance.incrementGamePlayed();

        PluginScript.Instance.submitScore("com.renrivan.game.Juggle.BestScore", score.rebond);
        PluginScript.Instance.track("EndGame/" + Common.int2String000(score.rebond));
        // Every tenth game played asks for a rating unless the player opted out.
        if (Common.Instance.gamePlayed % 10 == 0 && !Common.Instance.dontAskAgain) {
            PopUp.Instance.ShowAsk4Rate();
        }

    }

    private void setScoreText(int t){
        scoreText.setText(t);
    }

    private void affectDifficulty(){
        // The background scrolls 1.1 times the game speed.
        bgScroll[indexBg].SetSpeed(_game.speed*1.1f);
        FixeObject.SPEED=_game.speed;
        FixeObject.CAN_ROTATE=_game.canRotate;
        FixeObject.CAN_MOVE=_game.canMove;
        ThrowableObject.FORCE = _game.throwingForce;
    }

    public void increaseDifficulty(){
        // Game derives the new values from the current distance, and affectDifficulty then pushes
        // them out.
        _game.increaseDifficulty(_score.distance);
        affectDifficulty();
    }

    public void changeBackgroundRandom() {
        changeBackground(UnityEngine.Random.Range(0, bgScroll.Length));
    }

    public void changeBackground(int index) {
        if (index == indexBg) return;
        // The modulo wraps larger indices into the array: 5 with 3 backgrounds picks 2.
        index %= bgScroll.Length;
        bgScroll[index].gameObject.SetActive(true);
        bgScroll[indexBg].gameObject.SetActive(false);
        indexBg = index;
    }

}
