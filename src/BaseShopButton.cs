/*
 * Base shop card: IsButtonAvailable filters a card by game mode, weapon and shop state,
 * CommitChoice hides the shop with this card, and the other methods drive the Button and the
 * Animator triggers. Once SetAsKeeperSelector has given the card an index, it is never offered
 * again, and each availability check plays its final-choice animation instead.
 */
using UnityEngine;
using pelderen;

public class BaseShopButton : MonoBehaviour
{
	public bool isEndlessAvailable = true;
	public bool isSwordUpgrade;
	public bool isNotSwordUpgrade;
	public bool limitedAmmoOnly;
	public bool resetOnOfflineMode;
	public int levelToUnlock;
	public bool blockOnLeisureMode;
	public bool leisureModeOnly;
	public BaseShopButton keeperRef;
	public bool avoidApplyOnRearrange;
	public bool isBulletLeadTypeExclusive;
	public bool blockOnSniper;
	public bool blockOnKickMode;

	bool appliedAlready = false;

	private int keeperIndex = -1;
	internal bool otherUse = false;

	WindowUpgrades windowUpgradesRef;

	/// <summary>
	/// Checks run in order, and the first one that fails decides. The mode, keeper and shop checks
	/// come first. isSwordUpgrade, isBulletLeadTypeExclusive and limitedAmmoOnly each return at
	/// once, so flags after them are not checked for those cards.
	/// </summary>
	public virtual bool IsButtonAvailable()
	{
		if (isEndlessAvailable == false)
		{
			if (MadMulletCopTM.IsEndlessGame())
			{
				return false;
			}
		}

		if (blockOnKickMode && MadMulletCopTM.IsEndessKickOnly())
		{
			return false;
		}
		
		if (blockOnLeisureMode)
		{
			if (MadMulletCopTM.IsLeisureMode())
			{
				return false;
			}
		}

		if (blockOnSniper)
        {
			if (MainPlayer.instance.IsUsingSniper())
			{
				return false;
			}
		}

		if (leisureModeOnly)
		{
			if (MadMulletCopTM.IsLeisureMode() == false)
			{
				return false;
			}
		}

		if (keeperIndex >= 0)
        {
			SetAsFinalChoice();
			return false;
		}

		if (StreamerScreen.instance.IsShopAvailable() == false)
        {
			return false;
        }

		if (isSwordUpgrade)
        {
			return MainPlayer.instance.IsUsingASword();
        }

		if (isBulletLeadTypeExclusive)
        {
			return MainPlayer.instance.IsUsingBulletLeadType();
		}
		
		if (limitedAmmoOnly)
		{
			return MainPlayer.instance.CurrentWeaponHasInfiniteAmmo() == false;
		}
		
		if (isNotSwordUpgrade)
        {
			if (MainPlayer.instance.IsUsingASword())
            {
				return false;
            }
        }
		return true;
    }

	/// <summary>
	/// otherClickUse returns false here, so the choice always goes on to hide the shop when it is
	/// open.
	/// </summary>
	public virtual void CommitChoice()
	{
		if (otherClickUse())
		{
			return;
		}

		Debug.Log("-o- Equipping card " + this.name + "-o-");
		if (IngameShop.isShopOpen)
		{
			StreamerScreen.HideShopScreen(this);
		}
	}

	public virtual void ShowButton (bool showOnShop = false)
    {
		EnableButton(true);
    }

	public void EnableButton (bool enableIt)
    {
		// Needs a Button on the same object, and also an Animator when enabling.
		transform.GetComponent<UnityEngine.UI.Button> ().interactable = enableIt;
		if (enableIt)
		{
			GetComponent<Animator>().SetTrigger("Normal");
		}
	}

	internal void SetShadowed(bool v)
	{
		GetComponent<Animator>().SetTrigger("SetShadowed");
	}

	internal void SetAsFinalChoice()
	{
		GetComponent<Animator>().SetTrigger("SetFinalChoice");
	}

	internal void SetAsUnclickable()
	{
		EnableButton(false);
	}

	internal void FillDataAtOnce()
	{
		BaseCardButtonDefaults def = GetComponent < BaseCardButtonDefaults > ();
		if (def)
		{
			def.FillDataAtOnce();
		}
	}

	internal bool IsWeaponButton()
	{
		return GetComponent<ShopButtonWeapon>() != null;
	}

	public virtual void RemoveFromPlayer()
    {
    }

	internal bool otherClickUse()
	{
		return false;
	}

	internal void SetAsKeeperSelector(int i, WindowUpgrades windowUpgrades)
	{
		this.windowUpgradesRef = windowUpgrades;
		this.keeperIndex = i;
	}
}
