/*
 * Shows a seconds countdown in a Text component as a cutscene element. In phase 0 it blinks the
 * starting time on and off every blinkInterval seconds while tmr1 runs down. Once tmr1 drops below
 * zero it switches to phase 1, where the time counts down every frame and IsDone becomes true.
 */
using UnityEngine;
using UnityEngine.UI;

public class CEM_BlinkCntdwnTmr : CutsceneElement
{
    private Text txt;
    private int phase = 0;
    public float tmr1 = 2f;
    private float timeLeft = 15f;
    public float blinkInterval = 0.2f;

    public float tf = 0f;

    private bool showing = true;

    private string starterText;

    private void Awake()
    {
        txt = GetComponent<Text>();
        starterText = txt.text;

        // The countdown starts at 15 seconds, or at 10 when the game reports a 10-second mode.
        if (MadMulletCopTM.instance.Is10SecondsGame())
        {
            timeLeft = 10f;
        }

        ShowTime();
    }

    void ShowTime()
    {
        // The "sec" label is drawn at half the font size; a 40-point font gives <size=20>.
        float fs = Mathf.RoundToInt(txt.fontSize * 0.5f);
        txt.text = HudPhone.FormatTime(timeLeft) + "<size=" + fs.ToString() + ">sec</size>";
    }

    private void Update()
    {
        tmr1 -= Time.deltaTime;

        if (phase == 1)
        {
            timeLeft -= Time.deltaTime;
            ShowTime();
        }
        else if (phase == 0)
        {
            tf -= Time.deltaTime;

            if (tmr1 < 0)
            {
                phase = 1;
                tmr1 = -1;
            }

            if (tf < 0)
            {
                tf += blinkInterval;
                showing = !showing;

                if (showing)
                {
                    ShowTime();
                }
                else
                {
                    txt.text = "";
                }
            }
        }
    }

    internal override void SkipIt()
    {
        if (!ReadyToSkip()) return;

        // Skipping only ends the blink phase early; the switch to phase 1 still happens on the
        // next Update.
        tmr1 = -1;
    }

    internal override bool IsDone()
    {
        return (phase == 1) && (tmr1 < 0);
    }
}
