/*
 * Animator state behaviour that, on entering its state, sets the animator's IsSecondHandOn bool to
 * this state's isOn value.
 */
using UnityEngine;

namespace _000_Game
{
    public class SecondHandEnable : StateMachineBehaviour
    {
        /// <summary>
        /// Hashed once, so each entry skips hashing the string.
        /// </summary>
        private static readonly int IsSecondHandOn = Animator.StringToHash("IsSecondHandOn");
        [SerializeField]        private        bool         isOn;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            if (animator.GetBool(IsSecondHandOn) != isOn)
                animator.SetBool(IsSecondHandOn, isOn);
        }
    }
}
