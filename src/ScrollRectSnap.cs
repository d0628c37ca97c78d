using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Once the finger is up, eases its ScrollRect's horizontal position to the nearest of the
/// positions given by SetScreenPos (normalized, 0 to 1).
/// </summary>
[RequireComponent(typeof(ScrollRect))]
public class ScrollRectSnap : MonoBehaviour
{
	private float[] positions;
	private ScrollRect scroll;

	void Awake()
	{
		scroll = GetComponent<ScrollRect>();
	}

	public void SetScreenPos(float[] pos)
	{
		positions = pos;
	}

	void LateUpdate()
	{
		if(positions == null || positions.Length == 0 || Input.GetButton("Fire1"))
			return;
		float cur = scroll.horizontalNormalizedPosition;
		float target = positions[0];
		foreach(float p in positions)
			if(Mathf.Abs(p - cur) < Mathf.Abs(target - cur))
				target = p;
		float gap = Mathf.Abs(target - cur);
		if(gap < 0.001f)
			return;
		scroll.horizontalNormalizedPosition = gap < 0.002f ? target : Mathf.Lerp(cur, target, 10f * Time.unscaledDeltaTime);
	}
}
