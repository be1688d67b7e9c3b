/*
 * Ties an opening cutscene to the HUD's cutscene skipper. Enabling the object turns on cutscene
 * mode with OpeningSkipped as the skip callback. Finishing or skipping tells MadMulletCopTM the
 * opening is over, deactivates the listed objects, optionally halts the streamer voice and turns
 * cutscene mode off. Disabling the object also turns cutscene mode off.
 */
using UnityEngine;

public class OpeningHelper : MonoBehaviour
{
    public GameObject[] disableOnSceneSkip;

    private void OnEnable()
    {
        LateStart();
    }

    public bool haltStreamerVoice = true;
    public void LateStart()
    {
        InGameHud.instance.cutsceneSkipper.EnableCutsceneMode(true, OpeningSkipped);
    }

    public void OpeningFinished()
    {
        MadMulletCopTM.instance.OpeningFinishedOrSkipped();
        CloseEverything();
    }

    public void OpeningSkipped()
    {
        OpeningFinished();
        CloseEverything();
    }
    private void OnDisable()
    {
        InGameHud.instance.cutsceneSkipper.EnableCutsceneMode(false, null);
    }

    public void CloseEverything()
    {
        foreach (GameObject obj in disableOnSceneSkip)
        {
            if (obj)
            {
                obj.SetActive(false);
            }
        }
        if (haltStreamerVoice)
        {
            AudioManager.HaltStreamerVoice();
        }
        InGameHud.instance.cutsceneSkipper.EnableCutsceneMode(false, null);
    }
}
