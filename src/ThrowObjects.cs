/*
 * Keeps a pool of throwable objects made from random prefabs and, while throwing is on, throws the
 * next one after a random delay. Init fills the pool up to the requested size and keeps objects
 * made earlier; ThrowObject cycles through the pool.
 */
using UnityEngine;

public class ThrowObjects : MonoBehaviour {
    [Header("Prefabs of Throwing objects")]
    public GameObject[] prefabs;

    ThrowableObject[] objList;
    int nbObjList;
    int index;
    bool _canThrow;
    float lastTime;
    float range = -1;
    // Use this for initialization
    void Start() {
    }

    // Update is called once per frame
    void Update() {

        if (_canThrow) {
            if (range == -1) {
                // The delay's upper bound is 100000/distance clamped to 1.5..10: distance 0 gives
                // infinity, clamped to 10; 20000 gives 5; from about 66667 upward the delay is
                // fixed at 1.5.
                float addSpeed = (10000f / GameManager.Instance.score.distance) * 10;
                range = Random.Range(1.5f, Mathf.Clamp(addSpeed, 1.5f, 10));
                lastTime = Time.time;
            }
            if (Time.time - lastTime > range) {
                // Resetting range to -1 makes the next Update draw a new delay.
                range = -1;
                ThrowObject();
            }
        }
    }

    public void Init(int nbobj) {
        index = 0;
        // The array only grows, and nbObjList counts the filled slots, so later Init calls add
        // only the missing objects.
        if (objList == null || objList.Length < nbobj) System.Array.Resize(ref objList, nbobj);
        int idPrefab;
        for (int x = nbObjList; x < nbobj; x++) {
            idPrefab = Random.Range(0, prefabs.Length);
            objList[x] = Instantiate(prefabs[idPrefab]).GetComponent<ThrowableObject>();
            Vector2 pos = new Vector2();
            // Each object waits a quarter screen below, spread over four screen widths
            // horizontally.
            pos.y = -Screen.height / 4f;
            pos.x = Random.Range(-Screen.width * 2f, Screen.width * 2f);


            objList[x].transform.SetParent(transform);
            objList[x].transform.localScale = UnityEngine.Vector3.one;
            objList[x].Init(pos);
            ++nbObjList;
        }

    }

    public void StartThrowObject() {
        _canThrow = true;
    }

    public void StopThrowObject() {
        _canThrow = false;

    }

    public void ThrowObject() {

        if (index < nbObjList) {
            // The index is advanced before use, so with 10 objects the throws after Init use slots
            // 1 to 9, then 0.
            ++index;
            index = index % nbObjList;
            float f = UnityEngine.Random.Range(0.5f,0.9f);
            objList[index].transform.localScale = new UnityEngine.Vector3(f,f,1);
            objList[index].ThrowMe();
        }
    }
}
