/*
 * Holds the numbers and flags of one attack as settable properties. Instances come from the
 * constructor or from NewAttack, and hit handlers read them, such as the damage taker, which
 * negates Damage.
 */
namespace _000_Game
{
    public class Attack
    {
        public int Damage { get; set; }
        public float Distance { get; set; }
        public float WeaponDeathType { get; set; }
        public bool IsDisableable { get; set; }
        public bool PushBack { get; set; }
        public float PushBackTime { get; set; }
        public bool KnockDown { get; set; }
        public bool Dizzy { get; set; }

        public Attack(int damage, float distance, float weaponDeathType, bool isDisableable, bool pushBack, float pushBackTime, bool knockDown, bool dizzy)
        {
            Damage = damage;
            Distance = distance;
            WeaponDeathType = weaponDeathType;
            IsDisableable = isDisableable;
            PushBack = pushBack;
            PushBackTime = pushBackTime;
            KnockDown = knockDown;
            Dizzy = dizzy;
        }

        /// <summary>
        /// Fallback attack with 10 damage, distance 10, no push-back time and every flag off.
        /// DamageDealer uses it when no default asset is assigned.
        /// </summary>
        public static Attack NewAttack() => new Attack(10, 10f, 0, false, false, 0f, false, false);
    }
}
