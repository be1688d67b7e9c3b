/*
 * One card in the HudCardShow row: it takes a sprite, toggles its content objects and, when used,
 * plays its used animation and destroys itself after 1.25 seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class HudCard : MonoBehaviour {
    public Image icon;
    public RectTransform rectTransform;
	public GameObject[] contentsToShow;

	public Animator animator;

    internal void GetData(Sprite sprite) {
		icon.preserveAspect = true;
        icon.sprite = sprite;
    }

    internal void ShowContent(bool v) {
        foreach (var item in contentsToShow) {
			item.SetActive(v);
		}
    }

	internal void ShowAsUsed()
	{
		animator.SetTrigger("SetUsed");
		Destroy(gameObject, 1.25f);
		ShowContent(true);
	}
}
