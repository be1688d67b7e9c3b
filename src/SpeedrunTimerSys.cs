/*
 * Singleton that shows a speedrun clock and answers whether speedrun or fixed-stages mode is on.
 * Timer visibility starts from the scene object's active state, every ShowTimer call resets the
 * session time, and Update writes the formatted time while the timer is on.
 */
using UnityEngine;
using TMPro;

public class SpeedrunTimerSys : MonoBehaviour
{
    public GameObject speedrunTimerObj;
    public TextMeshProUGUI text;
    bool isTimerOn;
    public static SpeedrunTimerSys instance;
    bool isFixedLevels;
    private void Awake()
    {
        // A second copy disables itself and its object, keeping the first instance.
        if (!instance) { instance = this; }
        else
        {
            gameObject.SetActive(false);
            enabled = false;
            return;
        }
        isTimerOn = speedrunTimerObj.activeSelf;
        ShowTimer(isTimerOn);

    }

    public void SetFixedLevels(bool v)
    {
        isFixedLevels = v;
    }

    public void ShowTimer(bool v)
    {
        if (v != isTimerOn)
        {
            speedrunTimerObj.SetActive(v);
            isTimerOn = v;
        }
        MainPlayer.ClearGameSessionTime();
    }

    public static bool OnSpeedrunMode()
    {
        if (!instance) { return false; }
        return instance.isTimerOn;
    }

    public static bool OnFixedStagesMode()
    {
        if (!instance) { return false; }
        // Fixed stages count only outside endless games.
        return instance.isFixedLevels && !MadMulletCopTM.IsEndlessGame();
    }

    private void Update()
    {
        if (isTimerOn)
        {
            text.text = HudPhone.FormatTimeFull(MainPlayer.GetGameSessionTime(), false);

        }
    }
}
