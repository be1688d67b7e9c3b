/*
 * The reload button toggles a zoom. While zoomed, movement input pans an offset within ±0.5 on x
 * and y, with z fixed at 0.5, and zobject eases toward it. Unzoomed, it eases back to the origin.
 * Nothing runs while the game is paused, and the menu shortcut hints are updated each frame.
 */
using UnityEngine;

public class BoringZoomControl : MonoBehaviour
{
    Vector3 zvec3 = new Vector3(0,0,0.5f);
    public Transform zobject;
    public bool onZoom;

    void Start()
    {
    }
    // Update is called once per frame
    void Update()
    {
        if(MadMulletCopTM.IsGamePaused()) return;

        Vector3 reference = Vector3.zero;
        float thbox = 0.5f;

        if(PlayerInput.GetDefaultPlayer().isReloadPressed())
        {
            onZoom = !onZoom;
        }

        if(onZoom)
        {
            reference = zvec3;
            // zvec3 keeps its value between toggles, so zooming in again resumes at the last pan.
            zvec3.x += (PlayerInput.GetDefaultPlayer().GetMovement() * Time.deltaTime).x;
            zvec3.y += (PlayerInput.GetDefaultPlayer().GetMovement() * Time.deltaTime).y;
            zvec3.x = Mathf.Clamp(zvec3.x, -thbox, thbox);
            zvec3.y = Mathf.Clamp(zvec3.y, -thbox, thbox);
        }
        MenuShortcuts.ShowZOOMOption(!onZoom);
        if(onZoom)
        {
            MenuShortcuts.ShowMove();
        }

        // The factor deltaTime*10 is about 0.167 at 60 fps, so each frame closes about a sixth of
        // the remaining gap.
        zobject.transform.localPosition = Vector3.Lerp(zobject.transform.localPosition, reference, UnityEngine.Time.deltaTime * 10);
    }
}
