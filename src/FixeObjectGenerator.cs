/*
 * Schedules obstacle drops. While started, each Update waits a random interval of 10/speed to
 * twice that, then has a random generator drop its next object, and it pauses while more objects
 * are falling than the game's nbFixeObjects. Stopping explodes every falling object.
 */
using UnityEngine;

public class FixeObjectGenerator : MonoBehaviour
{
    [Header("Generators")]
    public FixeObjectG[] generators;

    private bool _fall;
    private float lastTime;
    private float range = -1;

    void Start()
    {
    }

    public void Init(int nb)
    {
        for (int i = 0; i < generators.Length; i++)
        {
            generators[i].Init(nb);
        }
    }

    public void StartFixeObjects()
    {
        _fall = true;
    }

    public void StopFixeObjecs()
    {
        _fall = false;
        for (int i = 0; i < generators.Length; i++)
        {
            generators[i].ExploseEverthing();
        }
    }

    void Update()
    {
        if (_fall)
        {
            if (FixeObject.VISIBLE_OBJECT > GameManager.Instance.game.nbFixeObjects)
                return;

            // -1 means no interval has been drawn yet; speed 20 gives 0.5 to 1 second.
            if(range == -1)
            {
                float minRange = 10 / GameManager.Instance.game.speed;
                range = Random.Range(minRange, minRange*2);
                lastTime = Time.time;
            }

            if (Time.time - lastTime > range)
            {
                range = -1;
                generators[Random.Range(0,generators.Length)].showObject();
            }

        }
    }
}
