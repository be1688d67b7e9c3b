/*
 * Animator state behaviour for climb start. On entry it caches PlayerClimb and
 * PlayerCameraRotation from the animator's object and locks camera rotation. On each update of the
 * state it calls ClimbStartOnUpdate on both components.
 */
using UnityEngine;

namespace _000_Game
{
    public class OnClimbStartBehaviour : StateMachineBehaviour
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

            _playerCameraRotation.SetLockRotation(true);
        }

        public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            _playerClimb.ClimbStartOnUpdate();
            _playerCameraRotation.ClimbStartOnUpdate();
        }
    }
}
