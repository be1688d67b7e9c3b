/*
 * Activates the object if any listed upgrade is owned. When enableIfUpgradePresent is false, the
 * object is instead active only if none is owned.
 */
using UnityEngine;

public class EnableIfUpgradePresent : MonoBehaviour
{
	private void Start()
	{
		bool flag = false;
		foreach (HeroUpgradeGeneral.HeroUpgradeType type in this.upgrades)
		{
			if (PlayerDataHelper.instance.HasGeneralUpgrade(type))
			{
				flag = true;
			}
		}
		if (!this.enableIfUpgradePresent)
		{
			flag = !flag;
		}
		base.gameObject.SetActive(flag);
	}

	public HeroUpgradeGeneral.HeroUpgradeType[] upgrades;

	public bool enableIfUpgradePresent = true;
}
