/*
 * Animator state behaviour that caches the WeaponRangedConfiguration when its state is entered.
 * When the state exits, it reports that the shooting animation has ended.
 */
using UnityEngine;

namespace _000_Game
{
    public class OnWeaponAttackEnd : StateMachineBehaviour
    {
        private WeaponRangedConfiguration _weaponRanged;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            if (_weaponRanged == null)
                _weaponRanged = animator.GetComponent<WeaponRangedConfiguration>();
        }

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            // Relies on OnStateEnter having run first to fill the cached reference.
            _weaponRanged.OnWeaponAnimationEndShooting();
        }
    }
}
