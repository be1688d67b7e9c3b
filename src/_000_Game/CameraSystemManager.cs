/*
 * Holds the camera the game treats as current, taken from the serialized field or else from
 * CameraCache.main. Other code can swap it, and the change is announced through EventManager.
 */
using Ports.Utils;
using UnityEngine;

namespace _000_Game
{
    public class CameraSystemManager : Singleton<CameraSystemManager>
    {
        [SerializeField] private Camera currentCamera;
	
        public Camera CurrentCamera { get; private set; }
        
        public Transform CameraTransform { get; private set; }

        private void Awake()
        {
            // Skips setup when SetCameraTarget has already run before Awake.
            if (CurrentCamera != null) 
                return;

            CurrentCamera = currentCamera == null ? CameraCache.main : currentCamera;
            CameraTransform = CurrentCamera.transform;
        }
        
        public void SetCameraTarget(Camera c)
        {
            currentCamera = c;
            CurrentCamera = currentCamera;
            CameraTransform = currentCamera.transform;
            // Fired after both properties are updated, so listeners read the new camera.
            EventManager.TriggerEvent("ChangeCamera");
        }
    }
}
