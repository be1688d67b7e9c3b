/*
 * Each LateUpdate points forward along CameraCache.main when mainCamera is unset; otherwise along
 * lookObj's forward.
 */
using Ports.Utils;
using UnityEngine;

public class LookAtCamera : MonoBehaviour
{
    [SerializeField]
    private Camera mainCamera;
    
    [SerializeField]
    private Transform lookObj;

    private void LateUpdate()
    {

        
        if (mainCamera == null) {
            transform.forward = CameraCache.main.transform.forward;
            return;
        }

        transform.forward = lookObj.transform.forward;
    }
}
