/*
 * Animator state behaviour that caches the WeaponRangedConfiguration when its state is entered. It
 * calls ShotgunAddAmmo when the state exits, so each completed pass through the state makes one
 * call.
 */
using UnityEngine;

namespace _000_Game
{
    public class ShotgunReloadStateMachine : StateMachineBehaviour
    {
        private WeaponRangedConfiguration _weaponRanged;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            if (_weaponRanged == null)
                _weaponRanged = animator.GetComponent<WeaponRangedConfiguration>();
        }

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            // Uses the reference cached in OnStateEnter.
            _weaponRanged.ShotgunAddAmmo();
        }
    }
}
