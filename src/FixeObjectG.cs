/*
 * Base pool of falling obstacles: Init creates random prefabs under this transform until the pool
 * has the requested size, and showObject drops them in round-robin order. Subclasses choose each
 * drop's x and scale.
 */
using UnityEngine;

public abstract class FixeObjectG : MonoBehaviour
{
    [Header("Prefabs of Fixed objects")]
    public GameObject[] prefabs;

    private FixeObject[] objList;
    private int nbObjList;
    private int index;

    void Start()
    {
    }

    public void Init(int nbobj)
    {
        index = 0;
        // The array keeps the size from the first call; later calls create only entries from
        // nbObjList up to nbobj.
        if (objList == null)
            objList = new FixeObject[nbobj];
        for (int i = nbObjList; i < nbobj; i++)
        {
            int r = Random.Range(0, prefabs.Length);
            objList[i] = Object.Instantiate(prefabs[r]).GetComponent<FixeObject>();
            objList[i].transform.SetParent(transform);
            objList[i].transform.localScale = Vector3.one;
            objList[i].Init();
            InitObj(objList[i]);
            nbObjList++;
        }
    }

    protected abstract void InitObj(FixeObject fo);

    protected abstract void fallObject(FixeObject fo);

    public void ExploseEverthing()
    {
        for (int i = 0; i < objList.Length; i++)
        {
            if (objList[i].isFalling)
            {
                objList[i].Explose(1);
            }
        }
    }

    public void showObject()
    {
        fallObject(objList[index]);
        index++;
        // The index wraps, so a pool of 10 cycles through 0 to 9.
        index = index % nbObjList;
    }
}
