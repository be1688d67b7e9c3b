/*
 * Swaps the player's cameras for this camera while this object is active and swaps them back when
 * it is disabled. On enable it can optionally start the new camera at the player camera's position
 * and rotation.
 */
using UnityEngine;

public class CS_ChangeCamera : MonoBehaviour
{
    public Camera camera;

    public bool usePlayerCameraPosOnEnable;

    void OnEnable()
    {
        EnableThisCamera(true);

        if(usePlayerCameraPosOnEnable)
        {
            camera.transform.position = PlayerCameraControl.instance.transform.position;
            camera.transform.rotation = PlayerCameraControl.instance.transform.rotation;
        }
    }
    void OnDisable()
    {
        EnableThisCamera(false);
    }

    public void EnableThisCamera(bool enableIt)
    {
        PlayerCameraControl.instance.EnablePlayerCameras(!enableIt);

        if (camera)
        {
            camera.gameObject.SetActive(enableIt);
        }
    }
}
