using UnityEngine;

// Token: 0x02000BEE RID: 3054
public class EnableIfUpgradePresent : MonoBehaviour
{
	// Token: 0x0600517E RID: 20862 RVA: 0x002F29E0 File Offset: 0x002F0BE0
	private void Start()
	{
		bool flag = false;
		// Any one listed upgrade is enough. With an empty list the flag stays false, so with
		// enableIfUpgradePresent off the object stays active.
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

	// Token: 0x040056DE RID: 22238
	public HeroUpgradeGeneral.HeroUpgradeType[] upgrades;

	// Token: 0x040056DF RID: 22239
	public bool enableIfUpgradePresent = true;
}
