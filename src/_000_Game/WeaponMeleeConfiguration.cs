/*
 * The melee weapon's IWeapon implementation. It holds a WeaponScriptable, picks up its Animator in
 * Awake, and carries a blood flag. RangedConfig returns null and MeleeConfig returns this, so
 * callers can tell the weapon kinds apart.
 */
using UnityEngine;

namespace _000_Game
{
    public class WeaponMeleeConfiguration : MonoBehaviour, IWeapon
    {
        [SerializeField] private bool    refresh;
        public                   WeaponScriptable weapon;
        [HideInInspector] public Animator         anim;
        [SerializeField] private bool             hasBlood;

        private void Awake()
        {
            anim = GetComponent<Animator>();
        }

        public WeaponScriptable Weapon() => weapon;

        public void SetBlood(bool b)
        {
            // Once true, the flag stays true: SetBlood(false) after SetBlood(true) changes
            // nothing.
            if (hasBlood) return;
            hasBlood = b;
        }

        public bool GetBlood() => hasBlood;

        public WeaponRangedConfiguration RangedConfig() => null;
        public WeaponMeleeConfiguration MeleeConfig() => this;
    }
}
