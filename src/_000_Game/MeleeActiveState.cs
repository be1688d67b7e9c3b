/*
 * Animator state behaviour that, the first time its state is entered, finds and caches the
 * WeaponMeleeAnimationSprites component on the animator's object.
 */
using UnityEngine;

namespace _000_Game
{
    public class MeleeActiveState : StateMachineBehaviour
    {
        [SerializeField] private bool isActive;
        private WeaponMeleeAnimationSprites _melee;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            if (_melee == null)
                _melee = animator.GetComponent<WeaponMeleeAnimationSprites>();
        }
    }
}
