/*
 * Weapon shop card that shows the upgrade level of weaponIndexNum. On commit, it runs the base
 * purchase and then queues the string id weaponIndex to be equipped after loading. ShowAsUpgrade
 * sets a one-shot flag so the next OnEnable keeps the upgrade look instead of resetting it.
 */
using UnityEngine;
using UI = UnityEngine.UI;

public class ShopButtonWeapon : BaseShopButton
{
	public string weaponIndex = "00";
	public int weaponIndexNum = 0;
	public UI.Text levelText;

	internal void SetWeaponIndex(int i)
	{
		weaponIndexNum = i;
		UpdateLvlTag();
	}

	void OnEnable()
	{
		UpdateLvlTag();

		// Example: ShowAsUpgrade(true) before enabling keeps the upgrade look; the flag is then
		// cleared, so the following enable resets it to false.
		if(!markedToShowUpgrade)
		{
			ShowAsUpgrade(false);
		}
		markedToShowUpgrade = false;
	}

	void UpdateLvlTag()
	{
		if(levelText)
		{
			int lvl = PlayerDataHelper.instance.GetWeaponUpgradeIndex(weaponIndexNum);
			// Levels are 0-based here: 0 or below hides the tag's parent, and 2 shows "LVL 3".
			if(lvl <= 0)
			{
				levelText.transform.parent.gameObject.SetActive(false);
			}
			else
			{
				levelText.text = "LVL "+(lvl+1).ToString();
				levelText.transform.parent.gameObject.SetActive(true);
			}
		}
	}


	public override bool IsButtonAvailable()
	{
		if(!base.IsButtonAvailable())
		{
			return false;
		}
		
		if(!base.IsButtonAvailable())
		{
			return false;
		}

		return true;
	}

	public override void CommitChoice()
	{
		if(!IsButtonAvailable())
		{
			return;
		}

		Debug.Log("CommitChoice Weapon Card id: "+weaponIndex+ " at "+ this.name);
		base.CommitChoice();

		LateWeaponEquip();
	}

	public void LateWeaponEquip()
	{
		MainPlayer.SetWeaponToBeEquippedAfterLoading(weaponIndex);
	}

	bool markedToShowUpgrade = false;
	internal void ShowAsUpgrade(bool showAsUpgrade)
	{
		markedToShowUpgrade = true;
		BaseCardButtonDefaults bd = this.GetComponent<BaseCardButtonDefaults>();

		if(bd)
		{
			bd.ShowAsUpgradeable(showAsUpgrade);
		}
	}
}
