/*
 * Switches the phone light object on or off. After each enable, LateUpdate sets it once from
 * whether the chapter uses the flashlight. It stays off during boss battles, and in a tutorial
 * until the flashlight is activated. Update keeps forcing it off on boss levels and mirrors the
 * flashlight flag in tutorials.
 */
using UnityEngine;

public class PhoneLightSeven : MonoBehaviour
{
	private void OnEnable()
	{
		this.lateInit = true;
	}

	internal void SetAsActivated(bool v)
	{
		this.lightObj.SetActive(v);
	}

	private void Update()
	{
		if (MMC.IsOnBossLevel())
		{
			this.lightObj.SetActive(false);
		}
		if (MMC.instance.IsLevelTutorial())
		{
			this.lightObj.SetActive(MainPlayer.instance.phoneFlashlightActivated);
		}
	}

	private void LateUpdate()
	{
		if (this.lateInit)
		{
			if (!MMC.instance)
			{
				// lateInit stays set, so the check retries each frame until MMC.instance exists.
				return;
			}
			bool flag = MMC.CurrentChapterUsesPhoneFlashlight();
			if (flag && (MMC.IsOnBossBattle() || (MMC.instance.IsLevelTutorial() && !MainPlayer.instance.phoneFlashlightActivated)))
			{
				flag = false;
			}
			this.lightObj.SetActive(flag);
			this.lateInit = false;
		}
	}

	public GameObject lightObj;

	private bool lateInit;
}
