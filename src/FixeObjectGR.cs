/*
 * Mirror of the left generator: same x rule and scale, but the x is negated.
 */
using UnityEngine;

public class FixeObjectGR : FixeObjectG
{
    protected override void InitObj(FixeObject fo)
    {
        transform.localRotation = Quaternion.identity;
    }

    protected override void fallObject(FixeObject fo)
    {
        float pos = Random.Range(0, GameManager.Instance.score.distance) % (Screen.width / 4f);
        pos = Mathf.Clamp(pos, -400, 400);

        float size = Random.Range(0.4f, 0.8f);
        fo.fall(-pos, size);
    }
}
