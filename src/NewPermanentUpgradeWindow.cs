/*
 * On enable, shows only the screenshots whose upgrade matches the player's last permanent upgrade,
 * or hides them all when there is none. Each NewPermItem pairs a screenshot object with an upgrade
 * type.
 */
using UnityEngine;

public class NewPermanentUpgradeWindow : MonoBehaviour
{
    public NewPermItem [] allPermScreenshots;

    private void OnEnable()
    {
        if(PlayerDataHelper.instance.HavePermanentUpgrade())
        {
            HeroUpgradeGeneral.HeroUpgradeType upgradeType = PlayerDataHelper.instance.GetLastPermUpgrade();
            foreach (NewPermItem newPermItem in allPermScreenshots)
            {
                // Every item with the matching type is shown; if none match, all stay hidden.
                newPermItem.element.SetActive(newPermItem.upgrade == upgradeType);
            }
        }
        else
        {
            foreach (NewPermItem newPermItem in allPermScreenshots)
            {
                newPermItem.element.SetActive(false);
            }
        }
    }
}

[System.Serializable]
public class NewPermItem
{
    public GameObject element;
    public HeroUpgradeGeneral.HeroUpgradeType upgrade = HeroUpgradeGeneral.HeroUpgradeType.WeaponUpgradesLv1;
}
