using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// A click target without a Button's transitions: onClick runs on every click.
/// </summary>
public class AdvancedButton : MonoBehaviour, IPointerClickHandler
{
	public Button.ButtonClickedEvent onClick = new Button.ButtonClickedEvent();

	public void OnPointerClick(PointerEventData eventData)
	{
		onClick.Invoke();
	}
}
