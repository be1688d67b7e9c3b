/*
 * Animator state behaviour that, on each entry into its state, plays the clip named audioName
 * through the WeaponAudioController on the animator's object. The controller is looked up only
 * once.
 */
using UnityEngine;

namespace _000_Game
{
    public class OnEnterAudioPlay : StateMachineBehaviour
    {
        [SerializeField] private string audioName;

        private WeaponAudioController _controller;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            if (_controller == null)
                _controller = animator.GetComponent<WeaponAudioController>();
            _controller.Play(audioName);
        }
    }
}
