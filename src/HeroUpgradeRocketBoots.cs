/*
 * Shop upgrade button; ShopButtonHeroUpgrade supplies everything it does.
 */
using UnityEngine;

public class HeroUpgradeRocketBoots : ShopButtonHeroUpgrade
{

}
