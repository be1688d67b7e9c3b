/*
 * Hands the view to a separate camera that glides from its start toward cameraEndPos, stops
 * distanceFromTarget short, waits waitTime, then restores the player cameras and deactivates.
 * TransferTo passes the same camera on to another instance, which continues from the camera's
 * current position.
 */
using UnityEngine;

public class CS_SetFocusCamera : CS_Base
{
    public Camera camera;

    public bool showEnter = true;

    public float distanceFromTarget = 3f;

    public Transform cameraEndPos;

    public float waitTime = 1f;

    public Transform cameraStartPos;

    public bool keepFocus = true;

    public float speedScale = 1f;

    public bool useCameraStartPos = false;

    public Transform lookAtGambiarra;

    /// <summary>
    /// Counts from 1 to 0 at speedScale per second and drives the Lerp, so speedScale 0.5 makes the
    /// glide last 2 s.
    /// </summary>
    float ratio;

    float timer;

    Vector3 stp;

    Vector3 enp;

    bool holdHorses;

    private void OnEnable()
    {
        PlayerCameraControl.instance.EnablePlayerCameras(!showEnter);
        if (camera)
        {
            camera.gameObject.SetActive(showEnter);
            // Tagging the camera MainCamera lets Camera.main resolve to it while it is active.
            camera.tag = "MainCamera";
        }
        
        if (showEnter)
        {
            ratio = 1f;
            // With useCameraStartPos the camera starts from wherever it already is.
            if (!useCameraStartPos)
            {
                if (cameraStartPos)
                {
                    camera.transform.position = cameraStartPos.position;
                } else
                {
                    camera.transform.position = PlayerCameraControl.instance.transform.position;
                    
                }
            }

            stp = camera.transform.position;
            enp = cameraEndPos.position;

            // The stop point lies distanceFromTarget short of the target along the line from the
            // start: start (0,0,0), target (10,0,0) and distance 3 give (7,0,0).
            enp -= (enp - stp).normalized * distanceFromTarget;

            camera.transform.LookAt(enp);

            timer = waitTime;
        }
    }

    public void TransferTo(CS_SetFocusCamera newthing)
    {
        newthing.holdHorses = true;
        // A new marker keeps the current camera position and is moved under the end target's
        // parent, so newthing's start point follows that parent.
        GameObject pos = new GameObject();
        pos.transform.position = camera.transform.position;
        newthing.cameraStartPos = pos.transform;
        newthing.camera = camera;
        camera.transform.parent = newthing.transform;
        camera.transform.position = newthing.cameraStartPos.position;
        newthing.cameraStartPos.transform.parent = newthing.cameraEndPos.transform.parent;
        newthing.cameraStartPos.gameObject.SetActive(false);
        newthing.gameObject.SetActive(true);
        gameObject.SetActive(false);
    }


    private void Update()
    {
        if (lookAtGambiarra)
        {
            camera.transform.LookAt(lookAtGambiarra);
        }
        ratio -= Time.deltaTime * speedScale;
        ratio = Mathf.Clamp01(ratio);
        if (showEnter)
        {
            if (keepFocus)
            {
                if (cameraStartPos)
                {
                    stp = cameraStartPos.position;
                }
                
                enp = cameraEndPos.position;
                enp -= (enp - stp).normalized * distanceFromTarget;
            }

            camera.transform.position = Vector3.Lerp(stp, enp, 1f - ratio);
        }
        // The waitTime countdown starts only after the glide has finished.
        if (ratio <= 0f)
        {
            timer -= Time.deltaTime;
            if(timer < 0f)
            {
                SkipAtOnce();
            }
        }
    }

    public override void SkipAtOnce()
    {
        // Returns if the object is already inactive, so a second skip leaves the cameras alone.
        if (!gameObject.activeSelf)
        {
            return;
        }

        base.SkipAtOnce();
        if (camera)
        {
            // ending is always false, so this re-enables the player cameras and hides the cutscene
            // camera.
            bool ending = false;
            PlayerCameraControl.instance.EnablePlayerCameras(!ending);
            if (camera)
            {
                
                camera.gameObject.SetActive(ending);
            }
        }
        gameObject.SetActive(false);
    }

}
