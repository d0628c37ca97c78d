/*
 * Shows a marker that follows the ball's x while the ball's anchored y plus half its rect y is at
 * or above zero, and hides it otherwise. References are fetched on the first Update, not in Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class Cursor : MonoBehaviour
{
    public Image img;

    protected RectTransform rt;
    protected RectTransform ball;

    protected bool init;

    void Start()
    {
    }

    void Init()
    {
        if (init)
            return;
        init = true;

        rt = GetComponent<RectTransform>();
        ball = GameManager.Instance.ball.rt;
    }

    // Update is called once per frame
    void Update()
    {
        Init();
        float y = ball.anchoredPosition.y + (ball.rect.y / 2);

        if (y >= 0)
        {
            img.gameObject.SetActive(true);
            rt.anchoredPosition = new Vector2(ball.anchoredPosition.x, rt.anchoredPosition.y);
        }
        else
        {
            img.gameObject.SetActive(false);
        }
    }
}
