/*
 * Shows the coin total and animates changes to it. The static money value is what is displayed and
 * is shared by every label. When Common's money changes, startAnim prepares a "+n" or "-n" text;
 * LateUpdate fades it in over half a second, then fades it out while stepping the shown total one
 * coin at a time toward Common.Instance.money. OnEnable and Stop reset the display state from
 * Common's saved values.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Money label.
/// </summary>
public class MoneyLabel : MonoBehaviour 
{
	/// <summary>
	/// The money.
	/// </summary>
	private static int money = 0;
	/// <summary>
	/// The TXT.
	/// </summary>
	private Text txt;
	/// <summary>
	/// The last time.
	/// </summary>
	private float lastTime;
	/// <summary>
	/// The diff.
	/// </summary>
	private int diff;
	/// <summary>
	/// The fade anim.
	/// </summary>
	private bool fadeAnim;
	/// <summary>
	/// The money anim.
	/// </summary>
	private bool moneyAnim;
	/// <summary>
	/// The fade.
	/// </summary>
	public Text fade;
	/// <summary>
	/// The lerp.
	/// </summary>
	private float lerp=	-1;

	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake()
	{
		txt = GetComponent<Text>();
		// money is static and starts at 0, so the first label seeds it from lastMoney and later
		// labels keep the shared value.
		if(money == 0)
			money = Common.Instance.lastMoney;
		txt.text = money.ToString();
		Common.Instance._money.onchange += OnChange;
	}

	/// <summary>
	/// Raises the change event.
	/// </summary>
	/// <param name="m">M.</param>
	void OnChange(int m)
	{
		// The new value is used only to compare with the shown one; the delta is recomputed from
		// Common in startAnim.
		startAnim(m);
	}

	/// <summary>
	/// Stops listening to the money when the label goes.
	/// </summary>
	void OnDestroy()
	{
		if(Common.Instance != null)
			Common.Instance._money.onchange -= OnChange;
	}

	/// <summary>
	/// Raises the enable event.
	/// </summary>
	void OnEnable()
	{
		fadeAnim = false;
		moneyAnim = false;
		// When the shown value differs from the current money, the display falls back to
		// lastMoney, from which the next change animates.
		if(money != Common.Instance.money)
			money = Common.Instance.lastMoney;
		txt.text = money.ToString();
		fade.canvasRenderer.SetAlpha(0);
	}

	/// <summary>
	/// Stop this instance.
	/// </summary>
	public void Stop()
	{
		fade.canvasRenderer.SetAlpha(0);
		money = Common.Instance.money;
		fadeAnim = false;
		moneyAnim = false;
	}

	/// <summary>
	/// Starts the animation.
	/// </summary>
	/// <param name="m">M.</param>
	public void startAnim(int m)
	{
		if(fade != null)
			fade.canvasRenderer.SetAlpha(0);
		if(money == m)
		{
			txt.text = money.ToString();
			return;
		}
		lastTime = Time.time;
		txt.text = money.ToString();
		// The delta comes from Common, not from the argument: lastMoney 40 and money 55 give diff
		// 15 and the text "+15".
		diff = Common.Instance.money - Common.Instance.lastMoney;
		if(diff == 0)
			return;
		lerp = 0;
		fadeAnim = true;
		moneyAnim = false;
		if(fade != null)
		{
			if(diff > 0)
				fade.text = "+"+diff;
			else
				fade.text = diff.ToString();
		}
	}

	/// <summary>
	/// Lates the update.
	/// </summary>
	void LateUpdate () 
	{
		if(fadeAnim && fade != null)
		{
			if(!moneyAnim && lerp >= 0)
			{
				// Alpha rises at 2 per second, so the gain text is fully visible after 0.5 s; only
				// then does moneyAnim start the count and a 0.5 s fade-out.
				lerp += Time.deltaTime * 2;
				fade.canvasRenderer.SetAlpha(lerp);
				if(lerp >= 1)
				{
					fade.canvasRenderer.SetAlpha(1);
					moneyAnim = true;
					lerp = 1;
				}
			}
			if(moneyAnim && lerp <= 1)
			{
				lerp -= Time.deltaTime * 2;
				fade.canvasRenderer.SetAlpha(lerp);
				if(lerp <= 0)
				{
					fade.canvasRenderer.SetAlpha(0);
					fadeAnim=false;
					lerp=-1;
				}
			}
		}
		if(money != Common.Instance.money && moneyAnim)
		{
			// Steps are spaced 1/diff seconds apart, so a gain of 15 advances one coin about every
			// 0.067 s and finishes in about a second, with at most one step per frame.
			if(Time.time - lastTime > 1f/diff)
			{
				lastTime = Time.time;
				if(money < Common.Instance.money)
					money ++;
				else if(money > Common.Instance.money)
					money--;
				// Counting stops once the display reaches Common's money; the shared static value
				// stays there for the other labels.
				if(Common.Instance.money == money)
					moneyAnim = false;
				txt.text = money.ToString();
			}
		}
	}
}
