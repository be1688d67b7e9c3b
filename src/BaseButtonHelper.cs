/*
 * Hovering selects this button in the EventSystem, so mouse and keyboard navigation take the same
 * path, and selection plays the small hover sound when playOnHover is set.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class BaseButtonHelper : MonoBehaviour, IPointerEnterHandler, ISelectHandler
{
	public bool playOnHover;

	public void OnPointerEnter(PointerEventData pointerEventData)
	{
		EventSystem.current.SetSelectedGameObject(this.gameObject);
	}

	public void OnSelect(BaseEventData eventData)
	{
		if (playOnHover)
		{
			AudioManager.instance.PlayButtonOver(AudioManager.ButtonType.small);
		}
	}
}
