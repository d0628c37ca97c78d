/*
 * Slides a UI element down by distance from where it starts, interpolating each frame and snapping
 * back to the start when a run completes, so the motion loops; speed can be set, raised or
 * restored to its inspector value.
 */
using UnityEngine;

public class BackgroundScroll : MonoBehaviour
{
    public float speed;
    public float distance;

    private Vector2 startPos;
    private Vector2 endPos;
    private float lerp;
    private RectTransform rt;

    public bool scroll;
    private float defaultSpeed;

    void Awake()
    {
        rt = GetComponent<RectTransform>();
        defaultSpeed = speed;
    }

    void Start()
    {
        startPos = rt.anchoredPosition;
        endPos = startPos - new Vector2(0, distance);

        scroll = true;
    }

    void LateUpdate()
    {
        if (!scroll)
            return;

        rt.anchoredPosition = Vector2.Lerp(startPos, endPos, lerp);

        // Speed is divided by 100, so one loop takes 100/speed seconds: speed 50 gives two
        // seconds.
        lerp += Time.deltaTime * speed / 100;

        if (lerp >= 1)
        {
            rt.anchoredPosition = endPos;
            lerp = 0;
        }
    }

    public void SetSpeed(float f)
    {
        speed = f;
    }

    public void increaseSpeed(float f)
    {
        speed += f;
    }

    public void ResetSpeed()
    {
        speed = defaultSpeed;
    }
}
