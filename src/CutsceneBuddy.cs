using UnityEngine;
using pan;

public class CutsceneBuddy : MonoBehaviour
{
    public static bool isCutsceneOn;

    private void OnDisable()
    {
        isCutsceneOn = false;
    }
    private void OnEnable()
    {
        isCutsceneOn = true;
    }
}
