/*
 * Animator state behaviour that deactivates the animator's own game object when its state exits.
 */
using UnityEngine;

namespace _000_Game
{
    public class OnWeaponOffExit : StateMachineBehaviour
    {
        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            animator.gameObject.SetActive(false);
        }
    }
}
