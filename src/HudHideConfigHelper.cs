/*
 * On each enable, sets CanvasGroup alpha to 0 unless big screen messages are allowed.
 */
using UnityEngine;
using UnityEngine.UI;
using InControl;

public class HudHideConfigHelper : MonoBehaviour
{
    CanvasGroup cv;
    void OnEnable()
    {
        if (!cv)
            cv = GetComponent<CanvasGroup>();
        cv.alpha = !MadMulletCopTM.IsBigScreenMessagesAllowedOnHud() ? 0 : 1;
    }
}
