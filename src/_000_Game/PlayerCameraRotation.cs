/*
 * Turns mouse movement into yaw on one transform and clamped pitch on another, and keeps the
 * cursor locked and hidden. Update scales the mouse axes by sensitivity and frame time, adds the
 * vertical part to a pitch value kept within yMinMaxRotation, and rotates xRotationRef
 * horizontally by the rest. The climb hooks work as a pair: ClimbUpOnEnter saves the current pitch
 * and ClimbStartOnUpdate blends that saved value toward level, so the first must run before the
 * second. SetLockRotation stops all mouse look, and the pitch limits can be swapped at runtime and
 * later restored to the Awake copy.
 */
using System;
using UnityEngine;

namespace _000_Game {
    public class PlayerCameraRotation : MonoBehaviour {
        /// <summary>
        /// Pitch limits in degrees, x as minimum and y as maximum; the default allows looking
        /// straight down to straight up.
        /// </summary>
        [SerializeField] private Vector2 yMinMaxRotation = new Vector2(-90, 90);
        /// <summary>
        /// Blend factor for ClimbStartOnUpdate. 0 keeps the saved pitch and 1 gives level; at 0.5 a
        /// saved pitch of 40 becomes 20.
        /// </summary>
        [SerializeField, Range(0f, 1f)] private float climbUpPercent;
        [SerializeField] private bool invertY;
        [SerializeField] private CursorLockMode lockMouse;
        [SerializeField, Range(1f, 100f)] private float mouseSensitivity;
        [SerializeField] private Transform xRotationRef;
        [SerializeField] private Transform yRotationRef;

        private Vector2 _mouseInput;
        private bool _lockXRotation;
        private bool _isXRotationLocked;
        /// <summary>
        /// Pitch is accumulated here and written to the transform, not read back from it, so the
        /// clamp always works on a signed angle.
        /// </summary>
        private float _yRotation;
        private float _yRotationInitial;
        private bool _isRotationLimited;
        /// <summary>
        /// Copy taken in Awake so ResetYMinMaxRotationToOriginal can undo any SetYMinMaxRotation
        /// call.
        /// </summary>
        private Vector2 _yMinMaxRotationOriginal;
        private Quaternion _xLockedRotation;
        private Vector2 _xMinMaxRotation;

        private void Awake() {
            lockMouse = CursorLockMode.Locked;
            _yMinMaxRotationOriginal = yMinMaxRotation;
        }

        private void Start() {
            lockMouse = CursorLockMode.Locked;
            Cursor.visible = false;
            // Applies the Locked mode chosen above to the cursor.
            SetMouseLockDirty();
        }

        private void OnEnable() {
        }

        private void OnDisable() {
        }

        private void Update() {
            // When set, this stops both pitch and yaw, not only the horizontal turn.
            if (_isXRotationLocked) return;
            // With sensitivity 50, a 0.02 s frame and an axis value of 1, this gives 1 degree of
            // rotation this frame.
            _mouseInput = new Vector2(Input.GetAxis("Mouse X"), Input.GetAxis("Mouse Y")) * (mouseSensitivity * Time.deltaTime);
            // Moving the mouse up looks up (a negative pitch) unless invertY is set.
            _yRotation = Mathf.Clamp(_yRotation + (invertY ? _mouseInput.y : -_mouseInput.y), yMinMaxRotation.x, yMinMaxRotation.y);
            yRotationRef.localRotation = Quaternion.Euler(_yRotation, 0, 0);
            // Yaw is added on top of the current rotation rather than tracked, so it has no limit.
            xRotationRef.Rotate(0, _mouseInput.x, 0);
        }

        public void ClimbUpOnEnter() {
            _yRotationInitial = _yRotation;
        }

        public void ClimbStartOnUpdate() {
            _yRotation = Mathf.Lerp(_yRotationInitial, 0f, climbUpPercent);
            yRotationRef.localRotation = Quaternion.Euler(_yRotation, 0, 0);
        }

        public void SetLockRotation(bool b) {
            _isXRotationLocked = b;
        }

        private void LockMouse() {
            lockMouse = CursorLockMode.Locked;
            SetMouseLockDirty();
        }

        private void UnlockMouse() {
            lockMouse = CursorLockMode.None;
            SetMouseLockDirty();
        }

        /// <summary>
        /// Writes Cursor.lockState only when it differs from the wanted mode.
        /// </summary>
        private void SetMouseLockDirty() {
            if (Cursor.lockState != lockMouse) {
                Cursor.lockState = lockMouse;
            }
        }

        public void ResetYMinMaxRotationToOriginal() {
            yMinMaxRotation = _yMinMaxRotationOriginal;
        }

        public void SetYMinMaxRotation(Vector2 rot) {
            yMinMaxRotation = rot;
        }

        public void LimitXRotation(Vector2 x) {
            _xMinMaxRotation = x;
            // Stores the world rotation at the moment the limit is set.
            _xLockedRotation = xRotationRef.rotation;
            _isRotationLimited = true;
        }

        public void UnlimitXRotation() {
            _isRotationLimited = false;
        }
    }
}
