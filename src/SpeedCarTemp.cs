/*
 * Drives an Animator float from the vertical input axis. Pushing forward raises speed by 0.008
 * each frame, pulling back lowers it by 0.01 with a floor of 0, and the value is sent as "Speed".
 */
using UnityEngine;

public class SpeedCarTemp : MonoBehaviour {

    [SerializeField]private float fSpeed, fRpm;
    private Animator PanelSpeedInfo;

    void Start()
    {
        PanelSpeedInfo = GetComponent<Animator>();
        fSpeed = 0;
        PanelSpeedInfo.SetFloat("WheelValue", fSpeed);
    }

    // Update is called once per frame
    void Update ()
    {
        if (Input.GetAxis("Vertical") > 0)
        {
            fSpeed += 0.008f;
            // Reaching 1 drops the speed back to 0.85 instead of holding it; for example, 0.992 +
            // 0.008 = 1.0 becomes 0.85. Holding forward therefore cycles between about 0.85 and 1.
            if (fSpeed >= 1) fSpeed = 0.85f;
        }

        if (Input.GetAxis("Vertical") < 0) { fSpeed -= 0.01f;
            if (fSpeed <= 0) fSpeed = 0;
        }

        PanelSpeedInfo.SetFloat("Speed", fSpeed);


    }
}
