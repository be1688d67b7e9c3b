/*
 * On each enable, shows either the bloody or the purple objects depending on the censor setting.
 * The censored material is assigned only when censoring, and nothing here puts back the original
 * material.
 */
using UnityEngine;

public class BloodSelector : MonoBehaviour
{
    public GameObject [] bloodyObjs;
    public GameObject [] purpleObjs;
    public Renderer matSwitch;
    public Material censoredMaterial;

    private void OnEnable()
    {
        bool censor = BloodSwitcher.CensorOn();
        foreach (var item in bloodyObjs)
        {
            if(item != null) item.SetActive(!censor);
        }
        foreach (var item in purpleObjs)
        {
            if(item != null) item.SetActive(censor);
        }
        if(censor && matSwitch)
        {
            matSwitch.material = censoredMaterial;
        }
    }
}
