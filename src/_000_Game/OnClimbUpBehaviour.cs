/*
 * Animator state behaviour for climbing up. On entry it caches PlayerClimb and
 * PlayerCameraRotation from the animator's object and calls the camera's ClimbUpOnEnter. It
 * advances the climb on each update, and on exit it ends the climb and unlocks rotation.
 */
using UnityEngine;

namespace _000_Game
{
    public class OnClimbUpBehaviour : StateMachineBehaviour
    {
        private PlayerClimb _playerClimb;
        private PlayerCameraRotation _playerCameraRotation;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            if (_playerClimb == null)
            {
                _playerClimb = animator.GetComponent<PlayerClimb>();
            }

            if (_playerCameraRotation == null)
            {
                _playerCameraRotation = animator.GetComponent<PlayerCameraRotation>();
            }

            _playerCameraRotation.ClimbUpOnEnter();
        }

        /// <summary>
        /// Unlocking here releases the rotation lock that the climb-start state sets on entry.
        /// </summary>
        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            _playerClimb.EndClimb();
            _playerCameraRotation.SetLockRotation(false);
        }

        public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            _playerClimb.ClimbUpUpdate();
        }
    }
}
