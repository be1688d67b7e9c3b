/*
 * Turns an object to face the same way as the active camera. OnEnable registers this object with
 * the shared invoke manager for late updates and listens for "ChangeCamera", so the cached camera
 * transform is refreshed whenever the camera changes; OnDisable undoes both.
 */
using UnityEngine;

namespace _000_Game
{
    public class BillboardSimple : MonoBehaviour, IRepeatedInvoke
    {
        private Transform _cameraTransform;
        private Transform _transform;

        /// <summary>
        /// Public text showing the last step reached (Start, OnEnabled, or the camera name once
        /// Invoke runs).
        /// </summary>
        public string isWorking;

        private void Start()
        {
            _transform = transform;
            isWorking = "Start";
        }

        public void OnEnable()
        {
            Singleton<RepeatedInvokeManager>.Instance?.RegisterLateUpdate(this);
            EventManager.StartListening("ChangeCamera", SetCameraTarget);
            isWorking = "OnEnabled";
            SetCameraTarget();
        }

        public void OnDisable()
        {
            Singleton<RepeatedInvokeManager>.Instance?.UnregisterLateUpdate(this);
            EventManager.StopListening("ChangeCamera", SetCameraTarget);
        }

        private void SetCameraTarget()
        {
            if (!Singleton<CameraSystemManager>.Instance.CameraTransform)
            {
                return;
            }

            _cameraTransform = Singleton<CameraSystemManager>.Instance.CameraTransform;
        }

        public void Invoke()
        {
            // OnEnable runs before Start, so _transform can still be unset on early calls; both
            // are checked.
            if (!_transform || !_cameraTransform)
            {
                return;
            }

            // Copies the camera's forward vector instead of looking at its position, so every
            // billboard stays parallel to the view plane.
            _transform.forward = _cameraTransform.forward;
            isWorking = "Yes: " + _cameraTransform.name;
        }
    }
}
