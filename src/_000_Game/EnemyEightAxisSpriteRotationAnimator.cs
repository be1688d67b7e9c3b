/*
 * Feeds an Animator a direction value telling which side of this enemy the camera sees. Each
 * update from the shared invoke manager measures the camera's angle around the enemy and snaps it
 * to one of qntAxis steps. The result goes to the "axisDir" float. The camera transform is
 * refreshed on each "ChangeCamera" event, and visibility reported through ImVisible is kept in
 * IsVisible.
 */
using UnityEngine;

namespace _000_Game
{
    [RequireComponent(typeof(Animator))]
    public class EnemyEightAxisSpriteRotationAnimator : MonoBehaviour, IRepeatedInvoke, IVisible
    {
        /// <summary>
        /// Number of steps around a full turn; Awake converts it once into degrees per step, so 16
        /// gives 22.5.
        /// </summary>
        [SerializeField] private int qntAxis = 16;

        private Transform _transform;
        private Animator _animator;
        private float    _axisRounder;
        private float    _rounded;
        private bool     _isActive;

        private static readonly int Axis = Animator.StringToHash("axisDir");

        private Transform _cameraTransform;

        public bool IsVisible { get; private set; }

        private void Awake()
        {
            _axisRounder = 360f / qntAxis;
            _transform = transform;
            _animator = GetComponent<Animator>();
        }

        public void OnEnable()
        {
            _isActive = true;
            Singleton<RepeatedInvokeManager>.Instance.RegisterUpdate(this);
            Singleton<RepeatedInvokeManager>.Instance.RegisterVisible(this);
            EventManager.StartListening("ChangeCamera", SetCameraTarget);
            SetCameraTarget();
        }

        public void OnDisable()
        {
            _isActive = false;
            Singleton<RepeatedInvokeManager>.Instance?.UnregisterUpdate(this);
            Singleton<RepeatedInvokeManager>.Instance?.UnregisterVisible(this);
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
            if (!_isActive || !_cameraTransform)
            {
                return;
            }

            // Camera position in the enemy's local space; Atan2(x, z) is then 0 when the camera is
            // straight ahead on local +z and near ±180 when it is behind.
            var localTarget = _transform.InverseTransformPoint(_cameraTransform.position);
            var angle       = Mathf.Atan2(localTarget.x, localTarget.z) * Mathf.Rad2Deg;

            // Snaps to the nearest step, then shifts by 180. With 22.5 degrees per step, an angle
            // of 30 gives round(1.33) = 1, so 22.5 - 180 = -157.5.
            _rounded = Mathf.Round(angle / _axisRounder) * _axisRounder - 180f;
            // The absolute value lies in 0..360: 180 with the camera in front, 0 with it directly
            // behind.
            _animator.SetFloat(Axis, Mathf.Abs(_rounded));
        }

        public void CheckVisibility()
        {
        }

        public void ImVisible(bool isVisible)
        {
            IsVisible = isVisible;
        }
    }
}
