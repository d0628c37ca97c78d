/*
 * Copies one RectTransform's anchored position onto another at start and on every frame.
 */
using UnityEngine;

public class FollowPos : MonoBehaviour
{
    public RectTransform follow;
    public RectTransform follower;

    void Awake()
    {

    }

    void Start()
    {
        follower.anchoredPosition = follow.anchoredPosition;
    }

    void Update()
    {
        follower.anchoredPosition = follow.anchoredPosition;
    }
}
