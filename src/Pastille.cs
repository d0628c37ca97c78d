/*
 * Marks an image as active or inactive by alpha alone: Enable sets full opacity and Disable sets
 * half, keeping the image's colour.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Pastille.
/// </summary>
public class Pastille : MonoBehaviour 
{
	/// <summary>
	/// The image.
	/// </summary>
	private Image img;

	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake () 
	{
		img = GetComponent<Image>();
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update () 
	{
	
	}

	/// <summary>
	/// Enable this instance.
	/// </summary>
	public void Enable()
	{
		// Color is a struct, so it is copied, changed and written back; only alpha differs
		// afterwards.
		Color c = img.color;
		c.a = 1;
		img.color = c;
	}

	/// <summary>
	/// Disables this instance.
	/// </summary>
	public void Disable()
	{
		Color c = img.color;
		c.a = 0.5f;
		img.color = c;
	}
}
