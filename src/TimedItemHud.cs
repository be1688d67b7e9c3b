/*
 * Shows a timed item's fill bar while UpdateThing keeps being called. Each call sets the fill,
 * uses the second icon above 0.9 and the first otherwise, and keeps the object visible for 0.25
 * unscaled seconds, after which Update hides it.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimedItemHud : MonoBehaviour {
	public Sprite[] icons;
	public Image fillImage, icon;
	private float life;
	private int spri = -1;
	void Awake(){
		this.gameObject.SetActive(false);
	}

	public void UpdateThing (float fillAmount) {
		int iconIndex = fillAmount > 0.9f ? 1 : 0;
		if (iconIndex != spri) {
			icon.sprite = icons[iconIndex];
			spri = iconIndex;
		}
		fillImage.fillAmount = fillAmount;
		life = 0.25f;
		this.gameObject.SetActive(true);
	}

	void Update () {
		life -= Time.unscaledDeltaTime;
		if (life < 0) {
			this.gameObject.SetActive(false);
		}
	}
}
