/*
 * Inspector-editable attack settings, copied into one cached Attack object that is created on
 * first use and refreshed on enable and on every ThisAttack call.
 */
using _000_Game.Interface;
using UnityEngine;

namespace _000_Game
{
    [CreateAssetMenu(fileName = "Attack", menuName = "Attack/New Attack", order = 0)]
    public class AttackScriptable : ScriptableObject
    {
        public int damage = 10;
        public float weaponDeathType;
        public float distance = 10;
        public float pushBackTime = 10;
        public bool pushBack;
        public bool knockDown;
        public bool dizzy;
        public bool disabeable;

        private Attack _attack;

        private void OnEnable()
        {
            UpdateAttack();
        }

        public Attack ThisAttack()
        {
            // Refreshing first means inspector edits made since the last call reach the caller,
            // and the same Attack instance is returned each time.
            UpdateAttack();
            return _attack;
        }

        private void UpdateAttack()
        {
            if (_attack == null)
            {
                _attack = Attack.NewAttack();
            }

            _attack.Damage = damage;
            _attack.Distance = distance;
            _attack.WeaponDeathType = weaponDeathType;
            _attack.PushBack = pushBack;
            _attack.PushBackTime = pushBackTime;
            _attack.KnockDown = knockDown;
            _attack.Dizzy = dizzy;
            _attack.IsDisableable = disabeable;
        }
    }
}
