/*
 * Gives a menu button shared hover and click sounds. Pointer entry selects the Selectable, so
 * mouse hover and keyboard or pad navigation both reach OnSelect and play the same sound. A 0.1 s
 * cooldown on unscaled time keeps repeated selects from stacking sounds, including while paused.
 * Sounds go through AudioManager when one exists, otherwise through an FMOD one-shot.
 */
using FMODUnity;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class FirstButton : MonoBehaviour, IPointerEnterHandler, IEventSystemHandler, IPointerExitHandler, ISelectHandler
{
	public AudioManager.ButtonType buttonSoundType;

	public EventReference mouseOver;

	public EventReference mouseClick;

	private float lastHov;

	public void OnPointerEnter(PointerEventData eventData)
	{
		if (base.gameObject.GetComponent<Selectable>())
		{
			base.GetComponent<Selectable>().Select();
		}
	}

	private void Update()
	{
		this.lastHov -= Time.unscaledDeltaTime;
	}

	public void OnPointerExit(PointerEventData eventData)
	{
		Selectable component = base.gameObject.GetComponent<Selectable>();
		if (component)
		{
			// Forwards the exit to the Selectable with null event data.
			component.OnPointerExit(null);
		}
	}

	public void OnSelect(BaseEventData eventData)
	{
		if (this.lastHov > 0f)
		{
			return;
		}
		if (AudioManager.instance)
		{
			AudioManager.instance.PlayButtonOver(this.buttonSoundType);
		}
		else
		{
			this.PlayAudio(this.mouseOver);
		}
		this.lastHov = 0.1f;
	}

	private void PlayAudio(EventReference soundEvent)
	{
		RuntimeManager.PlayOneShotAttached(soundEvent, base.gameObject);
	}

	/// <summary>
	/// Not an interface method; it runs only where it is hooked to a click event.
	/// </summary>
	public void OnClick()
	{
		if (AudioManager.instance)
		{
			AudioManager.instance.PlayButtonSelect(this.buttonSoundType);
			return;
		}
		this.PlayAudio(this.mouseClick);
	}
}
