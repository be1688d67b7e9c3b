/*
 * Holds a screenshot request flag and a byte buffer; DoScreenShot empties the buffer and raises
 * the flag that IsWaiting reports.
 */
using UnityEngine;

public class GetScreenShot : MonoBehaviour
{
    public bool IsWaiting {
        get
        {
            return doScreenshot;
        }
    }

    private bool doScreenshot;
    public byte[] screenShotBytes;

    public void DoScreenShot()
    {
        screenShotBytes = null;
        doScreenshot = true;
    }

    void LateUpdate()
    {
    }
}
