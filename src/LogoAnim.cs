/*
 * Staggers the start of the logo's letter tweens each time the logo is enabled: each letter tween
 * not already playing gets its own coroutine, which waits and then plays it.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Logo animation.
/// </summary>
public class LogoAnim : MonoBehaviour 
{
	/// <summary>
	/// The tp.
	/// </summary>
	public TweenPosition[] tp;
	/// <summary>
	/// The tps.
	/// </summary>
	private float tps;

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start () 
	{

	}

	/// <summary>
	/// Raises the enable event.
	/// </summary>
	void OnEnable()
	{
		tps = 0;
		for(int i = 0; i < tp.Length; i ++)
		{
			if(!tp[i].isPlaying)
			{
				// StartCoroutine runs up to the first yield at once, so each letter reads tps as
				// it stands then: three idle letters start after 0.2, 0.4 and 0.6 seconds.
				tps += 0.2f;
				StartCoroutine(startLetterAnim (i));
			}
		}
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update () 
	{

	}

	/// <summary>
	/// Starts the letter animation.
	/// </summary>
	/// <returns>The letter animation.</returns>
	/// <param name="index">Index.</param>
	IEnumerator startLetterAnim(int index)
	{
		yield return new WaitForSeconds(tps);
			tp [index].Play ();
	}
}
