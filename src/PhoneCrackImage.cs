/*
 * Shows its Image only from chapter index 5 onward. The check runs once, in the first LateUpdate
 * after each enable.
 */
using UnityEngine;
using UnityEngine.UI;

public class PhoneCrackImage : MonoBehaviour
{
	private void Awake()
	{
		this.image = base.GetComponent<Image>();
	}

	private void OnEnable()
	{
		this.flagLateFix = true;
	}

	private void LateUpdate()
	{
		if (this.flagLateFix)
		{
			this.image.enabled = (MMC.GetCurrentChapterIndex() >= chapterBreak);
			this.flagLateFix = false;
		}
	}

	private const int chapterBreak = 5;

	private Image image;

	private bool flagLateFix;
}
