/*
 * One theme tile in the shop. Init reads the theme and whether it is unlocked, colours the preview
 * and calls updateView, which picks one of three overlays: unlocked, gift-only, or locked with a
 * price. buy either selects an owned theme or spends coins to unlock it, then makes this tile the
 * static current selection, switches the game theme and refreshes this tile and the one selected
 * before, whose scale tween plays backward.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Item shop.
/// </summary>
public class ItemShop : MonoBehaviour
{
	/// <summary>
	/// The current.
	/// </summary>
	public static ItemShop current;

	/// <summary>
	/// The locked.
	/// </summary>
	[Header("Lock")]
	public Image locked;
	/// <summary>
	/// The price.
	/// </summary>
	public Text price;
	/// <summary>
	/// The locked gift.
	/// </summary>
	[Header("Lock Gift")]
	public Image lockedGift;

	/// <summary>
	/// The unlocked.
	/// </summary>
	[Header("Unlock")]
	public Image unlocked;
	/// <summary>
	/// The img ball.
	/// </summary>
	public Image imgBall;
	/// <summary>
	/// The motif ball.
	/// </summary>
	public Image motifBall;
	/// <summary>
	/// The BG1.
	/// </summary>
	public Image bg1;
	/// <summary>
	/// The BG2.
	/// </summary>
	public Image bg2;

	/// <summary>
	/// The buy sound.
	/// </summary>
	[Header("Sound")]
	public RefAudioClip buySound;
	/// <summary>
	/// The no money sound.
	/// </summary>
	public RefAudioClip noMoneySound;

	/// <summary>
	/// The _theme.
	/// </summary>
	private Theme _theme;
	/// <summary>
	/// The _index.
	/// </summary>
	private int _index;
	/// <summary>
	/// The _unlock.
	/// </summary>
	private bool _unlock;
	/// <summary>
	/// The _price.
	/// </summary>
	private int _price;

	/// <summary>
	/// The ts.
	/// </summary>
	private TweenScale ts;

	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake()
	{
		ts = GetComponent<TweenScale>();
	}

	/// <summary>
	/// Init the specified index and price.
	/// </summary>
	/// <param name="index">Index.</param>
	/// <param name="price">Price.</param>
	public void Init(int index,int price)
	{
		_index = index;
		_unlock = Common.Instance.isUnlocked(index);
		_price = price;
		_theme = ThemeManager.Instance.themes[index];
		// Colours are taken by fixed index from the theme's co array: 2 for the ball and unlocked
		// mark, 4 and 5 for the two backgrounds, 1 for the pattern.
		imgBall.color = _theme.co[2];
		bg1.color = _theme.co[4];
		bg2.color = _theme.co[5];
		unlocked.color = _theme.co[2];
		
		if(_theme.img != null)
		{
			motifBall.gameObject.SetActive(true);
			motifBall.sprite = _theme.img;
			motifBall.color = _theme.co[1];
		}
		else
		{
			motifBall.gameObject.SetActive(false);
		}
		
		updateView();
	}

	/// <summary>
	/// Updates the view.
	/// </summary>
	public void updateView()
	{
		// An unlock made elsewhere (the gift, the cloud merge) shows at the next reload.
		_unlock = Common.Instance.isUnlocked(_index);
		// Exactly one of the three overlays is active at a time, and the price text is written
		// only for the locked case.
		if(_unlock)
		{
			unlocked.gameObject.SetActive(true);
			locked.gameObject.SetActive(false);
			lockedGift.gameObject.SetActive(false);
		}
		else if(_theme.winByGift)
		{
			lockedGift.gameObject.SetActive(true);
			locked.gameObject.SetActive(false);
			unlocked.gameObject.SetActive(false);
		}
		else
		{
			locked.gameObject.SetActive(true);
			unlocked.gameObject.SetActive(false);
			lockedGift.gameObject.SetActive(false);
			price.text = _price.ToString();
		}
	}

	/// <summary>
	/// Checks the selected.
	/// </summary>
	public void checkSelected()
	{
		if(current == this)
		{
			// The selected tile plays its scale tween forward and every other tile plays it
			// backward.
			ts.Play();
		}
		else
		{
			ts.PlayReverse();
		}
	}

	/// <summary>
	/// Buy this instance.
	/// </summary>
	public void buy()
	{
		// Tapping the tile that is already selected does nothing.
		if(current == this)
			return;
		ItemShop before = null;
		
		if(!_unlock)
		{
			// Gift-only themes cannot be bought with coins.
			if(_theme.winByGift)
				return;
			// spendMoney decides whether there are enough coins; on failure a sound plays, the
			// video offer is shown and the selection stays as it was.
			if(Common.Instance.spendMoney(_price))
			{
				_unlock = true;
				Common.Instance.unlock(_index,true);
				SoundEventManager.I.PlayMulti(buySound,0);
				PluginScript.Instance.track("Shop/Buy/"+_index);
			}
			else
			{
				SoundEventManager.I.PlayMulti(noMoneySound,0);
				PopUp.Instance.ShowWatch();
				return;
			}
		}
		// The old selection is kept so it can be redrawn and have its scale tween reversed once
		// current points at this tile.
		before = current;
		current = this;
		
		ThemeManager.Instance.changeTheme(_index);
		updateView();
		checkSelected();
		before.updateView();
		before.checkSelected();
	}
}
