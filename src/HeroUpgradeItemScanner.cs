/*
 * Once added, it calls Pickup.HighlightEnemies with true from this object's position every frame.
 * Removal stops that and calls it once with false.
 */
using UnityEngine;

public class HeroUpgradeItemScanner : ShopButtonHeroUpgrade
{
    bool isKicking;

    public override void AddToPlayer()
    {
        base.AddToPlayer();
        isKicking = true;
    }

    public override void RemoveFromPlayer()
    {
        base.RemoveFromPlayer();
        isKicking = false;
        Pickup.HighlightEnemies(this.transform.position, false);
    }

    void Update()
    {
        if (isKicking)
        {
            Pickup.HighlightEnemies(this.transform.position, true);
        }
    }
}
