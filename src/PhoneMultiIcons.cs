/*
 * Fills icon slots from a sprite array in order, hiding any slot past the array's end or with a
 * null sprite; sprites beyond the slot count are ignored.
 */
using UnityEngine;
using UnityEngine.UI;

public class PhoneMultiIcons : MonoBehaviour
{
	public void ShowIcons(Sprite[] newIcons)
	{
		for (int i = 0; i < this.icons.Length; i++)
		{
			if (i >= newIcons.Length || newIcons[i] == null)
			{
				this.icons[i].gameObject.SetActive(false);
			}
			else
			{
				this.icons[i].gameObject.SetActive(true);
				this.icons[i].sprite = newIcons[i];
			}
		}
	}

	public Image[] icons;
}
