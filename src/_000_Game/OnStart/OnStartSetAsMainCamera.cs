/*
 * At Start, hands this object's Camera to the CameraSystemManager singleton as its camera target.
 */
using UnityEngine;

namespace _000_Game.OnStart
{
    public class OnStartSetAsMainCamera : MonoBehaviour
    {
        private void Start()
        {
            Singleton<CameraSystemManager>.Instance.SetCameraTarget(GetComponent<Camera>());
        }
    }
}
