/*
 * Displays a score chosen by type: Best follows Common's best score and updates whenever it
 * changes, Current shows the last round's score each time the label is enabled, and InGame changes
 * only when a caller passes a value to setText(int).
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Score label.
/// </summary>
public class ScoreLabel : MonoBehaviour 
{
	/// <summary>
	/// The TXT.
	/// </summary>
	public Text txt;

	/// <summary>
	/// The type.
	/// </summary>
	public scoreType type;

	/// <summary>
	/// The type of the score.
	/// </summary>
	public enum scoreType
	{
		Best,
		Current,
		InGame
	}

	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake()
	{
	}

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start()
	{
		if(type == scoreType.Best)
		{
			// Only Best labels subscribe to changes, and they also write the current value at
			// once.
			Common.Instance._bestScore.onchange += setText;
			setText(Common.Instance.bestScore);
		}
	}

	/// <summary>
	/// Raises the enable event.
	/// </summary>
	void OnEnable()
	{
		// The parameterless setText reads no stored value for InGame, so enabling such a label
		// keeps its text.
		setText();
	}

	/// <summary>
	/// Sets the text.
	/// </summary>
	public void setText()
	{
		if(type == scoreType.Best)
			setText(Common.Instance.bestScore);
		else if(type == scoreType.Current)
			setText(Common.Instance.lastScore);
	}

	/// <summary>
	/// Sets the text.
	/// </summary>
	/// <param name="t">T.</param>
	public void setText(int t)
	{
		if(type == scoreType.Best)
			txt.text = t.ToString().ToUpper();
		else if(type == scoreType.Current)
			txt.text = t.ToString().ToUpper();
		else if(type == scoreType.InGame)
			txt.text = t.ToString().ToUpper();
	}
}
