/*
 * On Start, registers the level with MMC. When a skybox is set, it applies the skybox and
 * refreshes the ambient lighting and the optional reflection probe to match.
 */
using UnityEngine;

public class GameLevel : MonoBehaviour
{
    public Material skybox;
    public ReflectionProbe refprob;

    void Start()
    {
        MMC.FlagThisAsCurrentLevel(this);
        if (skybox != null)
        {
            RenderSettings.skybox = skybox;
            DynamicGI.UpdateEnvironment();
            if (refprob)
            {
                refprob.RenderProbe();
            }
        }
    }
}
