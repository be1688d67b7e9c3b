/*
 * Shows the "dash lines" cutscene on the HUD while this object is enabled and hides it when
 * disabled.
 */
using UnityEngine;

public class PseudoDashLines : MonoBehaviour
{
    private void OnEnable()
    {
        InGameHud.instance.cutsceneSys.ShowCutscene("dash lines");
    }

    private void OnDisable()
    {
        InGameHud.instance.cutsceneSys.HideCutscene("dash lines");
    }
}
