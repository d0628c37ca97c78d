/*
 * Generator variant that drops each obstacle at a random x between -400 and 400, at a random scale
 * from 0.4 to 0.8.
 */
using UnityEngine;

public class FixeObjectGC : FixeObjectG
{
    protected override void InitObj(FixeObject fo)
    {
        transform.localRotation = Quaternion.identity;
    }

    protected override void fallObject(FixeObject fo)
    {
        float range = 400;
        float pos = Random.Range(-range, range);
        float size = Random.Range(0.4f, 0.8f);
        fo.fall(pos, size);
    }
}
