/*
 * Per-scene marker: the last one to wake becomes instance, and its Start tells MadMulletCopTM that
 * the scene is playable. While enabled it can force the VHS filter off and, with showWideBlockers
 * set, flag a cutscene; disabling it undoes both.
 */
using UnityEngine;

public class GameFlag : MonoBehaviour
{
    public bool disableVhsByForce;
    public bool showWideBlockers;

    public static GameFlag instance;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        MadMulletCopTM.FlagIsPlayable();
    }

    void OnEnable()
    {
        if (disableVhsByForce)
        {
            MadMulletCopTM.instance.ForceDisableVHSFilter(true);
            if (showWideBlockers)
            {
                CutsceneSkipper.isOnCutscene = true;
            }
        }
    }
    void OnDisable()
    {
        if (disableVhsByForce)
        {
            MadMulletCopTM.instance.ForceDisableVHSFilter(false);
            if (showWideBlockers)
            {
                CutsceneSkipper.isOnCutscene = false;
            }
        }
    }
}
