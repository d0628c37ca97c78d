/*
 * Copies one RectTransform's world rotation onto another at start and on every frame.
 */
using UnityEngine;

public class FollowRot : MonoBehaviour
{
    public RectTransform follow;

    public RectTransform follower;

    void Awake()
    {

    }

    void Start()
    {
        follower.rotation = follow.rotation;
    }

    void Update()
    {
        follower.rotation = follow.rotation;
    }

}
