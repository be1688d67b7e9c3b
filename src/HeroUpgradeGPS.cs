/*
 * Subclass of ShopButtonHeroUpgrade that adds no members of its own.
 */
using UnityEngine;

public class HeroUpgradeGPS : ShopButtonHeroUpgrade
{
}
