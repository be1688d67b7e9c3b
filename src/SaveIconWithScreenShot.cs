using UnityEngine;
using Sony.PS4.SaveData.Mounting;

public class SaveIconWithScreenShot : MonoBehaviour
{
    bool doScreenshot;
    MountPoint currentMP;

    public void DoScreenShot(MountPoint mp)
    {
        currentMP = mp;
        // A null mount point is stored but does not request a screenshot.
        if (mp != null)
        {
            doScreenshot = true;
        }
    }

    void LateUpdate()
    {
    }

    public void SaveIcon(MountPoint mp, byte[] pngBytes)
    {
    }
}
