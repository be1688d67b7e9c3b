/*
 * Each LateUpdate, points an object at a camera using the given up axis, then applies a fixed
 * local rotation offset.
 */
using UnityEngine;
using Ports.Utils;

namespace _000_Game
{
    public class LookAt : MonoBehaviour
    {
        [SerializeField] private bool isEnabled = true;

        [SerializeField] private Vector3                    eulerAngleOffset;
        [SerializeField] private Vector3                    newAxis;
        [SerializeField] private Transform                  cameraTarget;

        private Transform _transform;

        private void Awake()
        {
            _transform = transform;
            // Falls back to the cached main camera only when one is reported and nothing was
            // assigned.
            if (cameraTarget == null && CameraCache.exists)
            {
                cameraTarget = CameraCache.main.transform;
            }
        }

        private void LateUpdate()
        {
            if (!isEnabled) return;
            _transform.LookAt(cameraTarget, newAxis);
            // Applied after LookAt, so it is relative to the new facing; an offset of (0, 180, 0)
            // makes the object face directly away from the target.
            transform.Rotate(eulerAngleOffset, Space.Self);
        }
    }
}
