/*
 * On enable, counts themes not won by gift and themes already unlocked, raising the stored
 * unlocked count if it is behind. It shows the image when money reaches Common.SHOP_PRICE and
 * non-gift themes outnumber the unlocked count. For example, 5 versus 3 shows it, and 5 versus 5
 * hides it.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkinButton : MonoBehaviour
{
    public Image img;

    private void OnEnable ()
    {
        int themeAlready = 0;
        int themeEarned = 0;

        for (int i = 0; i < ThemeManager.Instance.themes.Count; i++)
        {
            if(!ThemeManager.Instance.themes [i].winByGift)
                themeAlready++;
            if (Common.Instance.isUnlocked(i))
                themeEarned++;
        }

        if (themeEarned > Common.Instance.themesUnlocked)
            Common.Instance._themesUnlocked.val = themeEarned;

		if (Common.Instance.money >= Common.SHOP_PRICE && themeAlready > Common.Instance.themesUnlocked) {
			img.gameObject.SetActive (true);
		} else {
			img.gameObject.SetActive (false);
		}
    }
}
