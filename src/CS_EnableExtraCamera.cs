/*
 * Moves the main camera between the player rig and a cutscene camera, and adds decaying screen
 * shake to the cutscene camera. Start shows or hides the player rig according to enableExtraCamera
 * and parents the main camera to newCameraRef or back to the player. It then either turns this
 * object off at once (setNextOnStart) or keeps it as the static instance so SetScreenShake can
 * reach it. FinishThis undoes the switch.
 */
using UnityEngine;

public class CS_EnableExtraCamera : CS_Base
{
    public GameObject cameraToEnable;
    public bool enableExtraCamera = true;
    public Camera newCameraRef;
    public bool setNextOnStart = true;

    public static CS_EnableExtraCamera instance;

    float currentScreenShake;

    Quaternion shakeBaseRotation;
    Quaternion lastShakeRotation;

    // Use this for initialization
    void Start()
    {
        PlayerCameraControl.instance.gameObject.SetActive(!enableExtraCamera);

        if (cameraToEnable)
        {
            cameraToEnable.SetActive(enableExtraCamera);
        }

        // The instance is cleared first, so a component that is turned off by setNextOnStart never
        // stays registered.
        instance = null;

        if (setNextOnStart)
        {
            gameObject.SetActive(false);
        }
        else
        {
            instance = this;
        }

        if (enableExtraCamera)
        {
            GameObject mcG = PlayerCameraControl.instance.mainCamera.gameObject;
            mcG.transform.parent = newCameraRef.transform;
            mcG.transform.position = newCameraRef.transform.position;
            mcG.transform.rotation = newCameraRef.transform.rotation;

            // The Camera on newCameraRef is switched off; the object only carries the main camera.
            newCameraRef.enabled = false;
        }
        else
        {
            GameObject mcG = PlayerCameraControl.instance.mainCamera.gameObject;
            mcG.transform.parent = PlayerCameraControl.instance.transform;
            mcG.transform.position = PlayerCameraControl.instance.transform.position;
            mcG.transform.rotation = PlayerCameraControl.instance.transform.rotation;

            HudPhone.instance.ForceShowPhone();
        }
    }

    private void LateUpdate()
    {
        // Components set up with setNextOnStart never shake.
        if(setNextOnStart)
        {
            return;
        }

        // Shake decays by 4 per second, so an intensity of 2 dies out in half a second.
        currentScreenShake -= Time.deltaTime * 4f;
        if(currentScreenShake < 0)
        {
            currentScreenShake = 0;
        }

        // Random angles scaled by 0.3 and the player's screenshake setting are added to the
        // unshaken rotation each frame.
        if (cameraToEnable.transform.localRotation != lastShakeRotation)
        {
            // A rotation change that the shake did not make, such as one from an animation,
            // becomes the new base, so shake offsets do not pile up from frame to frame.
            shakeBaseRotation = cameraToEnable.transform.localRotation;
        }
        Quaternion centerRot = Quaternion.Euler(shakeBaseRotation.eulerAngles + new Vector3(u.RR(currentScreenShake), u.RR(currentScreenShake), u.RR(currentScreenShake)) * 0.3f * MadMulletCopTM.instance.GetScreenshakeRatio());
        cameraToEnable.transform.localRotation = centerRot;
        lastShakeRotation = centerRot;
    }

    public override void SkipAtOnce()
    {
        base.SkipAtOnce();

        // FinishThis turns the player rig back on and parents the main camera to it again.
        FinishThis();
    }

    public void FinishThis()
    {
        gameObject.SetActive(false);
        instance = null;

        PlayerCameraControl.instance.gameObject.SetActive(true);

        if (cameraToEnable)
        {
            cameraToEnable.SetActive(false);
        }

        GameObject mcG = PlayerCameraControl.instance.mainCamera.gameObject;
        mcG.transform.parent = PlayerCameraControl.instance.transform;
        mcG.transform.position = PlayerCameraControl.instance.transform.position;
        mcG.transform.rotation = PlayerCameraControl.instance.transform.rotation;

        HudPhone.instance.ForceShowPhone();
    }

    internal void SetScreenShake(float screenShakeIntensity)
    {
        // This only raises the shake; a weaker request made while a stronger shake is decaying is
        // ignored.
        if (currentScreenShake < screenShakeIntensity)
        {
            currentScreenShake = screenShakeIntensity;
        }
    }
}
