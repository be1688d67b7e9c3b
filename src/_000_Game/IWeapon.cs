/*
 * Gives access to a weapon's scriptable data and its ranged and melee configurations.
 */
namespace _000_Game
{
    public interface IWeapon
    {
        WeaponScriptable Weapon();
        WeaponRangedConfiguration RangedConfig();
        WeaponMeleeConfiguration MeleeConfig();
    }
}
