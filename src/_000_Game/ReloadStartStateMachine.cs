/*
 * Animator state behaviour that calls ReloadStart on the animator's WeaponRangedConfiguration on
 * each entry into its state, looking the component up only the first time.
 */
using UnityEngine;

namespace _000_Game
{
    public class ReloadStartStateMachine : StateMachineBehaviour
    {
        private WeaponRangedConfiguration _weaponRanged;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            if (_weaponRanged == null)
                _weaponRanged = animator.GetComponent<WeaponRangedConfiguration>();
            _weaponRanged.ReloadStart();
        }
    }
}
