/*
 * Animator state behaviour that, on each entry into its state, passes this state's aimValue to the
 * WeaponRangedConfiguration. That component forwards it to PlayerAttackRanged once it has found
 * it.
 */
using UnityEngine;

namespace _000_Game
{
    public class SetAimViewValues : StateMachineBehaviour
    {
        [SerializeField]        private        float                    aimValue;
        private WeaponRangedConfiguration _weaponRanged;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            if (_weaponRanged == null)
                _weaponRanged = animator.GetComponent<WeaponRangedConfiguration>();

            _weaponRanged.SetAimViewValues(aimValue);
        }
    }
}
