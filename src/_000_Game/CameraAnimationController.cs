/*
 * Controls screen shake through the camera's Animator, reached via a static instance set in Awake.
 * SingleShake fires a one-off trigger. StartShaking holds a bool that keeps shaking until
 * StopShaking clears it.
 */
using UnityEngine;

namespace _000_Game
{
    public class CameraAnimationController : MonoBehaviour
    {
        /// <summary>
        /// Holds the last instance that ran Awake; it is null until one has.
        /// </summary>
        public static CameraAnimationController I;

        Animator _animator;

        private static readonly int ScreenShakeTrigger = Animator.StringToHash("ScreenShake");
        private static readonly int ScreenShakeBool = Animator.StringToHash("IsShaking");

        private void Awake()
        {
            I = this; 
            _animator = GetComponent<Animator>();
        }

        public void SingleShake()
        {
            _animator.SetTrigger(ScreenShakeTrigger);
        }

        public void StartShaking()
        {
            _animator.SetBool(ScreenShakeBool, true);
        }

        public void CheckIfIsShaking()
        {
            // Sets the bool only when it is off, so a shake already running is left untouched.
            if(!_animator.GetBool(ScreenShakeBool))_animator.SetBool(ScreenShakeBool, true);
        }

        public void StopShaking()
        {
            _animator.SetBool(ScreenShakeBool, false);
        }
    }
}
