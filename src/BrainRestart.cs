/*
 * Plays a loading-style restart sequence. PlayBrainRestart starts an animation, and Update reads
 * its normalized time to show a percentage capped at maxPercent and drive the player's dreamworld
 * effect. It also plays each restart message once the percentage passes that message's threshold.
 * After the last restart message and the end of the animation, the final messages play one at a
 * time, each waiting until the mascot has stopped talking and a minimum gap has passed. After the
 * last one, the screen fades white and the end cutscene starts a second later.
 */
using FMODUnity;
using UnityEngine;
using UnityEngine.UI;

public class BrainRestart : MonoBehaviour
{
    /// <summary>
    /// Played in order; each entry's percent must be exceeded before it plays.
    /// </summary>
    public BrainRestartDT[] restartMessages;
    public BrainRestartDT[] finalMessages;
    bool onRestart;
    Animator animator;

    int lastMess;
    public int maxPercent = 95;
    public Text percentText;

    public IngameCutscene cutsceneAtEnd;

    public void PlayBrainRestart()
    {
        onRestart = true;
        animator = GetComponent<Animator>();
        animator.SetTrigger("PlayLoad");
        // Speedrun mode doubles the animation's speed parameter.
        if (SpeedrunTimerSys.OnSpeedrunMode())
        {
            animator.SetFloat("speed", 2);
        }
    }
    /// <summary>
    /// Hides this object and the subtitles and resets tutorial messages.
    /// </summary>
    public void LazyShutdownEverything()
    {
        gameObject.SetActive(false);
        InGameHud.instance.ShowIngameSubtitles(false);
        InstructionTexts.instance.ResetTuts();
    }

    public void FuckOff()
    {
        cutsceneAtEnd.InitCutscene();
    }

    /// <summary>
    /// Set once the last final message has started; stops all further Update work.
    /// </summary>
    bool fucked;
    // Update is called once per frame
    void Update()
    {
        if (fucked)return;
        // Seconds since the last message started, used as the minimum gap before the next one.
        safe += Time.deltaTime;
        if (awaitnnext)
        {
            if (HudPhone.instance.tamagotchiSystem.GetMascotSystem().FinishedTalking() && safe > 2)
            {
                gbi++;
                if (gbi < finalMessages.Length)
                {
                    finalMessages[gbi].Play(restartMessages.Length);

                    safe = 0;

                    if (gbi >= finalMessages.Length-1)
                    {
                        awaitnnext = false;
                        fucked = true;
                        PlayerCameraControl.instance.screenblinkcontrol.ShowWhiteFade(1, false);
                        Invoke("FuckOff", 1);
                    }
                }
            }
        }
        if (!onRestart) return;

        // Example: normalizedTime 0.5 with maxPercent 95 gives 47.5, rounded to 48.
        float val01 = animator.GetCurrentAnimatorStateInfo(0).normalizedTime;
        int percentage = Mathf.RoundToInt(val01 * maxPercent);
        // normalizedTime can pass 1, so the shown percentage is capped.
        if (percentage > maxPercent)
        {
            percentage = maxPercent;
        }
        if (!MadMulletCopTM.instance.GameIsPaused())
            MainPlayer.instance.SetDreamworld(true, 0.001f+val01);
        percentText.text = percentage.ToString() +"%";

        // At most one restart message starts per frame.
        if (lastMess < restartMessages.Length)
        {
            if (restartMessages[lastMess].percent < percentage)
            {
                restartMessages[lastMess].Play(lastMess);
                lastMess++;
                safe = 0;
            }
        }
        else
        {
            if (val01>=1)
            {
                // Final messages begin only when the animation has ended, the mascot has finished
                // and 3 seconds have passed.
                if (HudPhone.instance.tamagotchiSystem.GetMascotSystem().FinishedTalking() && safe > 3)
                {
                    EndThis();
                    onRestart = false;
                    awaitnnext = true;
                }
            }
        }

    }

    void EndThis()
    {
        gbi = 0;
        safe = 0;

        // Starts the first final message; Update then advances gbi from here. When it is also the
        // last one, the white fade and the end cutscene start here, as in Update.
        finalMessages[gbi].Play(restartMessages.Length);
        if (gbi >= finalMessages.Length-1)
        {
            fucked = true;
            PlayerCameraControl.instance.screenblinkcontrol.ShowWhiteFade(1, false);
            Invoke("FuckOff", 1);
        }
    }
    bool last;
    /// <summary>
    /// awaitnnext: final messages pending; gbi: index of the current final message; safe: seconds
    /// since the last message started.
    /// </summary>
    bool awaitnnext;
    int gbi;
    float safe;
}

[System.Serializable]
public class BrainRestartDT
{
    public string textKey;
    public EventReference fmodRef;
    public int percent;

    /// <summary>
    /// Looks up the localized text and alternate text, points the mascot's balloon and skip image
    /// at the subtitle widgets, then has the mascot speak and shows subtitles; index is not read.
    /// </summary>
    internal void Play(int index)
    {
        string altTextMiss = "";
        string text = StringMap.GetText(textKey, out altTextMiss);
        Debug.Log("play message " + textKey + " as: "+text);

        HudPhone.instance.tamagotchiSystem.GetMascotSystem().balloonText = InGameHud.instance.ingameSubtitles.text;
        HudPhone.instance.tamagotchiSystem.GetMascotSystem().skipImage = InGameHud.instance.ingameSubtitles.GetSkipCV();

        HudPhone.instance.tamagotchiSystem.GetMascotSystem().TalkAgain(text, altTextMiss);
        InGameHud.instance.ShowIngameSubtitles(true);
    }
}
