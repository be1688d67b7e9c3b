/*
 * Shows or hides the upgrade mark. FillDataAtOnce sets a card to its final look: text animations
 * filled in, a percent-buff card shown without its level, and the animator switched to unscaled
 * time and set to Normal.
 */
using UnityEngine;

public class BaseCardButtonDefaults : MonoBehaviour
{
	public TextAnimate[] texts;
	public GameObject isUpgradeMark;

	public void ShowAsUpgradeable(bool showIt)
	{
		if (isUpgradeMark)
		{
			isUpgradeMark.SetActive(showIt);
		}
	}

	internal void FillDataAtOnce()
	{
		var pbb = GetComponent<PercentBuffButton>();
		if (pbb)
		{
			//don't let the number increase again
			pbb.ShowCardNoLevel();
		}

		TextAnimate[] all = GetComponentsInChildren<TextAnimate>(true);
		for (int i = 0; i < all.Length; i++)
		{
			if (all[i])
			{
				all[i].FillDataAtOnce ();
			}
		}

		Animator a = GetComponent<Animator>();
		if (a)
		{
			a.updateMode = AnimatorUpdateMode.UnscaledTime;
			a.SetTrigger("Normal");
		}
	}
}
