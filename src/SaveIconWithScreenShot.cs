using System.Collections;
using System.IO;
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
        if (!doScreenshot) return;
        doScreenshot = false;
        StartCoroutine(SaveScreenShot());
    }

    // The screen can be read only once the frame is drawn.
    IEnumerator SaveScreenShot()
    {
        yield return new WaitForEndOfFrame();
        SaveIcon(currentMP, ScreenCapture.CaptureScreenshotAsTexture().EncodeToPNG());
    }

    public void SaveIcon(MountPoint mp, byte[] pngBytes)
    {
        // A save's icon is sce_sys/icon0.png under its mount point.
        Directory.CreateDirectory(Path.Combine(mp.PathName.Data, "sce_sys"));
        File.WriteAllBytes(Path.Combine(mp.PathName.Data, "sce_sys", "icon0.png"), pngBytes);
    }
}
