/*
 * Destroys its game object at Start unless the player already owns upgradeToUnlock.
 */
using UnityEngine;

public class HeroUpgradeUnlockable : MonoBehaviour
{
    public HeroUpgradeGeneral.HeroUpgradeType upgradeToUnlock;
    
    void Start()
    {
        if (!PlayerDataHelper.instance.HasGeneralUpgrade(upgradeToUnlock))
        {
            GameObject.Destroy(this.gameObject);
        }
    }
}
