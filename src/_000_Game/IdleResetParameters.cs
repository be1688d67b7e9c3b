/*
 * Animator state behaviour that, on each entry into its state, asks the WeaponRangedConfiguration
 * on the animator's object to reset its animation parameters.
 */
using UnityEngine;

namespace _000_Game
{
    public class IdleResetParameters : StateMachineBehaviour
    {
        private WeaponRangedConfiguration _weaponRanged;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            // Looked up on the first entry only; later entries reuse the cached reference.
            if (_weaponRanged == null)
                _weaponRanged = animator.GetComponent<WeaponRangedConfiguration>();


            _weaponRanged.ResetAnimationParameters();
        }
    }
}
