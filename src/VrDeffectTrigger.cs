/*
 * One-shot trigger: the first time the main player enters, the camera's on-screen VR defect object
 * is turned off and then on again.
 */
using UnityEngine;

public class VrDeffectTrigger : MonoBehaviour
{
    bool used = false;
    private void OnTriggerEnter(Collider other)
    {
        if (used)
        {
            return;
        }
        if (!MainPlayer.IsMainPlayer(other))
        {
            return;
        }
        used = true;
        // Turning it off and on reruns the OnEnable of its components even when it was already
        // active.
        PlayerCameraControl.instance.vrDeffectOnScreen.SetActive(false);
        PlayerCameraControl.instance.vrDeffectOnScreen.SetActive(true);
    }
}
