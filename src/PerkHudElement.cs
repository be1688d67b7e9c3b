/*
 * Runs one HUD perk message through a fade-in, a hold and a fade-out, and relies on its owner to
 * call Update every frame. ShowItTime sets the timer and shows the object. Update counts the timer
 * down and raises the CanvasGroup alpha while time remains. After zero it fades the message out,
 * and it hides the object once the timer falls below -1.
 */
using UnityEngine;

[System.Serializable]
public class PerkHudElement
{
	public float timer;

	private CanvasGroup image;

	private float noFadeInTimer = 1f;

	public bool enabled;

	public GameObject gameObject;

	public PerksHud.PerkHudMessage messageType;

	public PerkHudElement(GameObject gameObject, PerksHud.PerkHudMessage perkMess)
	{
		this.gameObject = gameObject;
		this.messageType = perkMess;
		this.image = gameObject.GetComponent<CanvasGroup>();
		this.EnableIt(false);
	}

	public void ShowItTime(float time, bool resetIt = false)
	{
		// A message that is already counting down keeps its current alpha, so showing it again
		// does not make it flash back to transparent.
		bool flag = this.timer > 0f;
		this.timer = time;
		this.noFadeInTimer = time - 0.25f;
		if (resetIt)
		{
			this.gameObject.SetActive(false);
		}
		this.gameObject.SetActive(true);
		if (!flag)
		{
			this.SetImageAlpha(0f);
		}
		this.enabled = true;
	}

	private void IncreaseAlpha()
	{
		this.image.alpha += Time.deltaTime * 4f;
	}

	private void SetImageAlpha(float newAlphaValue)
	{
		this.image.alpha = newAlphaValue;
	}

	public void Update()
	{
		if (this.enabled && this.timer > -1f)
		{
			this.timer -= Time.deltaTime;
			if (this.timer < 0f)
			{
				// Past zero the timer falls by twice deltaTime each frame, so the 1 + timer alpha
				// fades out in about half a second; for example, a timer of -0.5 gives alpha 0.5.
				this.timer -= Time.deltaTime;
				this.SetImageAlpha(1f + this.timer);
			}
			else if (this.image.alpha < 1f)
			{
				this.IncreaseAlpha();
			}
			if (this.timer < -1f)
			{
				this.enabled = false;
				this.gameObject.SetActive(false);
			}
		}
	}

	internal void EnableIt(bool v)
	{
		this.gameObject.SetActive(v);
	}

}
