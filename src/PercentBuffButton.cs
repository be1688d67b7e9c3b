/*
 * Shop card for an incremental percentage upgrade held by PlayerDataHelper. Committing applies the
 * upgrade only while the card is available. That needs the base conditions, an upgradeable buff
 * and, for bigger clips, a weapon without infinite ammo. The buff text shows the next-level
 * description; the second argument to GetNextLevelUpgradeText is true when the card is not shown
 * from the shop.
 */
using UnityEngine;
using UnityEngine.UI;

public class PercentBuffButton : BaseShopButton
{
    public PlayerDataHelper.IncrementalUpgrades upgradeType;
    public Text buffNumberText;

    public override void CommitChoice()
    {
        if (!IsButtonAvailable())
        {
            return;
        }
        PlayerDataHelper.instance.UpgradePercentBuff(upgradeType);
        base.CommitChoice();
    }

    public override bool IsButtonAvailable()
    {
        if (!base.IsButtonAvailable())
        {
            return false;
        }
        bool checkInfinity = true;
        // Bigger clips are not offered while the current weapon has infinite ammo.
        if (upgradeType == PlayerDataHelper.IncrementalUpgrades.biggerClips && MainPlayer.instance.CurrentWeaponHasInfiniteAmmo())
        {
            checkInfinity = false;
        }
        return PlayerDataHelper.instance.IsBuffUpgradeable(upgradeType) && checkInfinity;
    }

    public override void ShowButton(bool showOnShop = false)
    {
        // The base always receives false, whatever showOnShop is.
        base.ShowButton(false);
        Debug.Log("<color=yellow>ShowButton! from shop: " + showOnShop + "</color>");
        if (showOnShop)
        {
            buffNumberText.text = PlayerDataHelper.instance.GetNextLevelUpgradeText(upgradeType, false);

        }
        else
        {
            buffNumberText.text = PlayerDataHelper.instance.GetNextLevelUpgradeText(upgradeType, true);

        }

    }

    public void ShowCardNoLevel()
    {
            buffNumberText.text = PlayerDataHelper.instance.GetNextLevelUpgradeText(upgradeType, true);

    }


}
