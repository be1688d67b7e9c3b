/*
 * Animator state behaviour that caches the WeaponRangedConfiguration when its state is entered and
 * asks it to refill all ammo when the state exits.
 */
using UnityEngine;

namespace _000_Game
{
    public class RefillAllAmmoStateMachine : StateMachineBehaviour
    {
        private WeaponRangedConfiguration _weaponRanged;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            if (_weaponRanged == null)
                _weaponRanged = animator.GetComponent<WeaponRangedConfiguration>();
        }

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            // Uses the reference cached in OnStateEnter, which Unity calls for the state before
            // its exit.
            _weaponRanged.RefillAllAmmo();
        }
    }
}
