/*
 * Drives the hand-held phone HUD through one shared instance that is set by Initialize. Every
 * frame, Update expires the static and damage-symbol timers and refreshes the blinking timer text.
 * It then swaps the online and offline widgets to match MainPlayer's no-time mode and uses a
 * static hand-off timer to lower and raise the phone. SetDamageRatio turns health into bar fill, a
 * red–yellow–green colour and the faceSet row used by the face sprites. The static Smash methods
 * set itemToThrow before firing animator triggers, and ThrowSodaCan spawns the matching
 * projectile.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// One row of face sprites. FIN reads row setIndex + 4 when censoring is on, so faceSet needs at
/// least setIndex + 5 rows in that case.
/// </summary>
[System.Serializable]
public class SpriteFaceSet
{
    public Sprite[] iddleAni;
    public Sprite hurtFront;
    public Sprite hurtLeft;
    public Sprite hurtRight;
    public Sprite happyFace;
    public Sprite angerFace;
    public Sprite[] sodaAni;
    public Sprite[] whiskyAni;
    public Sprite[] beerAni;
}
public class HudPhone : MonoBehaviour
{
    public enum PhoneMode
    {
        Phone,
        Tamagotchi
    }

    /// <summary>
    /// Assigned by the first Initialize. Only FlagSecondHandOff and GetHealthRatio check it; the
    /// other static methods expect it to exist.
    /// </summary>
    public static HudPhone instance;
    /// <summary>
    /// Shared countdown. While it is positive, Update keeps the phone down; once it reaches zero or
    /// below, Update raises the phone again.
    /// </summary>
    private static float handOffTime;
    public PhoneLightSeven phoneFlashlight;
    /// <summary>
    /// Any of berserkOnline, a false phoneUseOnline or awfulUpdateBlocker ends Update before the
    /// hand-off and idle-face steps.
    /// </summary>
    bool berserkOnline;

    bool phoneUseOnline = true;
    /// <summary>
    /// Set by PlayBootBloody and cleared by SetStandardPhoneUse. While set, FlagSecondHandOff does
    /// nothing.
    /// </summary>
    bool awfulUpdateBlocker;
    float healthRatio = 1;

    public GameObject staticEffect;
    Animator animator;

    public Image faceRenderer;
    public Image faceRendererOnline;
    public Image faceRendererOffline;
    public Image goImage;
    public GameObject heartRenderer;
    public GameObject heartRendererOffline;

    public Image healthbar;
    public Image healthbarOffline;

    public SpriteFaceSet[] faceSet;
    public Image lastBg;

    public Image heartbeatbar;
    public Image heartbeatbarOffline;
    /// <summary>
    /// Time left before ShowNextFrame replaces the face. The face setters reset it so their sprite
    /// stays up for that long.
    /// </summary>
    float frameTime;
    int currentFrame;
    public float iddleFrameTime = 1.2f;

    /// <summary>
    /// Health row chosen by SetDamageRatio and read through FIN.
    /// </summary>
    int setIndex;

    public TextMeshProUGUI timerTextOnline;
    public TextMeshProUGUI timerTextOffline;
    public GameObject layerElevatorRest;
    public GameObject layerIngameSerum;
    public Image[] whiteBackground;
    public Animator timerAnimator;
    public MaskableGraphic[] imagesToChangeColor;

    public GameObject offlineMode;
    public GameObject bossFinishBlockedWarning;
    public MascotSys mascotSys;
    public GameObject mascotSubtitles;
    public Image damageSymbol;

    float blinkTimer = 1;
    bool blinkHidden = true;
    string lastTimerText = "";
    /// <summary>
    /// Written by SetTimeLeft. In no-time mode UpdateDisplayOfTimer replaces it with the health
    /// percentage.
    /// </summary>
    internal string timerTextToShow = "";
    internal string roundedTextToShow = "";
    /// <summary>
    /// The text GetTimerText returns. It is blanked during the hidden phase of the blink.
    /// </summary>
    string timeTextToOutput = "";

    bool bossFlagged;
    float staticEffectTime;
    /// <summary>
    /// Previous ratio passed to SetDamageRatio, used to detect a rise. Update sets it to 10 on
    /// death, so the next ratio cannot count as a rise.
    /// </summary>
    float lastRatio = 1;
    /// <summary>
    /// Blend from 0 to 1 between red and colorOffline in offline mode.
    /// </summary>
    float onRiseValue = 1;
    bool enableit = true;
    Color lastColor = Color.green;

    /// <summary>
    /// Rounds to a whole percent but never shows 100. A ratio of 0.996 gives 100, which is shown as
    /// "99%", and 0.454 gives "45%".
    /// </summary>
    internal string GetHealthPercent()
    {
        float healthPercent = GetHealthRatio() * 100;
        healthPercent = Mathf.Round(healthPercent);
        if (healthPercent == 100)
        {
            healthPercent = 99;
        }
        return healthPercent + "%";
    }

    public void SetStandardPhoneUse(bool standardUse)
    {
        Debug.Log($"set phone use {standardUse}");
        phoneUseOnline = standardUse;
        // Clearing the blocker lets Update drive the phone again.
        awfulUpdateBlocker = false;
    }

    internal void PlayLightsOut()
    {
    }

    internal bool IsTamagotchiAvailableForChatSystem()
    {
        return phoneMode == PhoneMode.Tamagotchi;
    }

    /// <summary>
    /// The first field is whole seconds modulo 60 and the second is tenths. 75.37 gives "15:3".
    /// With cutLast, an exact whole value drops one second and shows 9, so 5.0 gives "04:9".
    /// </summary>
    public static string FormatTime(float time, bool cutLast = false)
    {
        int min = (int)(time) % 60;
        float sec = time * 100;
        sec = sec % 100;
        if (cutLast && sec == 0 && time != 0)
        {
            min -= 1;
            sec = 99;
        }

        sec = Mathf.Floor(sec * 0.1f);
        return string.Format("{0:00}:{1:0}", min, sec);
    }

    public static string FormatTimeSecsOnly(float time, bool cutLast = false)
    {
        // Rounds up, so 4.2 is shown as "05" and 0 as "00".
        int sec = Mathf.CeilToInt(time);

        return string.Format("{0:00}", sec);
    }

    /// <summary>
    /// Same digits as FormatTime without the colon: 75.37 gives "153".
    /// </summary>
    public static string FormatTimeHalfAss(float time, bool cutLast = false)
    {
        int min = (int)(time) % 60;
        float sec = time * 100;
        sec = sec % 100;
        if (cutLast && sec == 0 && time != 0)
        {
            min -= 1;
            sec = 99;
        }

        sec = Mathf.Floor(sec * 0.1f);
        return string.Format("{0:00}{1:0}", min, sec);
    }

    internal void FlagBossNearby(bool flag = true)
    {
        // Read each frame by Update to show hasBossWarning. ResetPhoneAnimation clears it.
        bossFlagged = flag;
    }

    internal void ShowStaticEffect()
    {
        staticEffect.SetActive(true);
        // Update hides the effect again after half a second.
        staticEffectTime = 0.5f;
    }

    internal void ShowMascot(bool v)
    {
        if (phoneMode == PhoneMode.Phone)
        {
            mascotSys.transform.parent.gameObject.SetActive(v);
        }

        else if (phoneMode == PhoneMode.Tamagotchi)
        {
            tamagotchiSystem.ShowMascot(v);
        }

        // Subtitles are toggled in both modes.
        InGameHud.instance.ingameSubtitles.gameObject.SetActive(v);
    }

    public void ChangePhoneMode(PhoneMode newPhoneMode)
    {
        // A real change lowers the phone briefly. When the hand-off ends, Update activates the
        // object for the new mode.
        if (phoneMode != newPhoneMode)
        {
            FlagSecondHandOff();
        }
        JustChangePhoneMode(newPhoneMode);
    }

    public void JustChangePhoneMode(PhoneMode newPhoneMode)
    {
        // Only stores the mode. The phone and tamagotchi objects swap the next time Update raises
        // the phone.
        phoneMode = newPhoneMode;
    }


    /// <summary>
    /// Minutes, seconds and tenths: 125.47 gives "02:05:4". With cutLast, an exact 125.0 gives
    /// "02:04:9".
    /// </summary>
    public static string FormatTimeFull(float time, bool cutLast = false)
    {
        int ti = (int)(time);
        int min = ti / 60;

        int sec = ti % 60;
        float msec = time * 100;
        msec = msec % 100;
        if (cutLast && msec == 0)
        {
            sec -= 1;
            msec = 99;
        }

        float sms = Mathf.Floor(msec * 0.1f);
        return string.Format("{0:00}:{1:00}:{2:0}", min, sec, sms);
    }


    /// <summary>
    /// Hours, minutes, seconds and hundredths from TimeSpan: 3725.5 gives "01:02:05:50". The hours
    /// field excludes whole days.
    /// </summary>
    public static string FormatTimeWithHours(float time)
    {
        System.TimeSpan t = System.TimeSpan.FromSeconds(time);

        string hs = t.ToString("hh") + ":";
        string answer = t.ToString("ff");
        if (answer.Length > 2)
        {
            answer = answer.Substring(0, 2);
        }
        return hs + t.ToString(@"mm\:ss") + ":" + answer;
    }

    /// <summary>
    /// Returns hours, minutes and seconds only: 3725.5 gives "01:02:05".
    /// </summary>
    public static string FormatTimeWithHours666(float time)
    {
        System.TimeSpan t = System.TimeSpan.FromSeconds(time);
        string hs = t.ToString("hh") + ":";
        string answer = t.ToString("ms");
        if (answer.Length > 2)
        {
            answer = answer.Substring(0, 2);
        }
        return hs + t.ToString(@"mm\:ss");
    }

    /// <summary>
    /// Gives the same output as FormatTimeWithHours666.
    /// </summary>
    public static string FormatTimeWithHours2(float time)
    {
        System.TimeSpan t = System.TimeSpan.FromSeconds(time);

        string hs = t.ToString("hh") + ":";
        string answer = t.ToString("ms");
        if (answer.Length > 2)
        {
            answer = answer.Substring(0, 2);
        }
        return hs + t.ToString(@"mm\:ss");
    }


    internal void ShowPhoneHandsIntro()
    {
        // The weapon pose, mascot and boss warning are cleared before the intro trigger so they do
        // not show over it.
        FlagPlayerWithWeapon(false);
        ShowMascot(false);
        bossFinishBlockedWarning.SetActive(false);
        animator.SetTrigger("SetIntro");
        Debug.Log("SHOW PHONE HANDS INTRO");
    }

    /// <summary>
    /// Negative time is clamped to zero. It then stores the seconds text and the compact text and
    /// chooses one HUD element. An active damage symbol hides the heart, the face and the pickup
    /// card. An equipped pickup shows the card unless a drink face is forced or no-time mode is on.
    /// Otherwise the heart shows below secondsToShowHeartOnPhone and the face shows above it. With
    /// a threshold of 10, 7.3 gives "08" and the heart.
    /// </summary>
    internal void SetTimeLeft(float timeLeft, bool blinkIt = false)
    {

        if (timeLeft < 0)
        {
            timeLeft = 0;
        }
        double timenow = System.Math.Round(timeLeft, 2);
        string timestr = FormatTimeSecsOnly(timeLeft);
        timerTextToShow = timestr;
        roundedTextToShow = FormatTimeHalfAss(timeLeft) ?? "";

        bool lowTime = timeLeft < MainPlayer.instance.secondsToShowHeartOnPhone;
        GameObject go = heartRenderer;
        // wasOffline is refreshed by CheckOfflineMode in Update, so the heart matches the last
        // frame's mode.
        if (wasOffline)
        {
            go = heartRendererOffline;
        }
        if (damageSymbol.enabled)
        {
            go.SetActive(false);
            faceRenderer.gameObject.SetActive(false);
            hudCardShow.gameObject.SetActive(false);
        }
        else if (hasPickupEquipped && !forceSpriteShow && !MainPlayer.instance.NoTimeMode())
        {
            go.SetActive(false);
            faceRenderer.gameObject.SetActive(false);
            hudCardShow.gameObject.SetActive(true);
        }
        else
        {
            hudCardShow.gameObject.SetActive(false);
            go.SetActive(lowTime);
            faceRenderer.gameObject.SetActive(!lowTime);
        }


    }

    internal string GetTimerText()
    {
        return timeTextToOutput;
    }

    /// <summary>
    /// Adds "sec" at half the font size. Size 36 gives "&lt;size=18&gt;sec&lt;/size&gt;". An empty
    /// text returns empty so "sec" does not show alone during the blink.
    /// </summary>
    internal string GetTimerTextWithSec(float fontSize)
    {
        if (timeTextToOutput == "")
        {
            return "";
        }
        var fs = fontSize * 0.5f;
        fs = Mathf.RoundToInt(fs);
        return timeTextToOutput + "<size=" + fs.ToString() + ">sec</size>";
    }

    public void ShowPickups(List<Sprite> icons, List<Pickup.PickupType> pickupToDisplay)
    {
        Debug.Log($"refresh inv call. NumItems: {icons.Count}");

        // With the phone setting on, the cards show on the phone and hasPickupEquipped feeds
        // SetTimeLeft. Otherwise the first icon and its type go to InGameHud, so pickupToDisplay
        // must be at least as long as icons.
        if (GameDataHelper.i.showPickupItemsOnPhone)
        {
            hudCardShow.ShowCards(icons);
            hasPickupEquipped = icons.Count > 0;
            if (hasPickupEquipped)
            {
                InGameHud.instance.ShowPickupIcon(icons[0], 0, false);
            }
            else
            {
                pickupIcon.transform.parent.gameObject.SetActive(false);
            }
        }
        else
        {
            if (icons.Count > 0 && !MainPlayer.instance.NoDashMode())
            {
                InGameHud.instance.ShowEquippedPickup(icons[0], pickupToDisplay[0]);
            }
            else
            {
                InGameHud.instance.ShowEquippedPickup(null);
            }
        }
    }

    public void CellphoneHasReturned()
    {
        MainPlayer.instance.CellphoneHasReturned();
    }

    public bool LeftHandIsBusy()
    {
        return berserkOnline || !phoneUseOnline;
    }

    /// <summary>
    /// itemToThrow is set before the trigger so ThrowSodaCan spawns the soda.
    /// </summary>
    internal static void SmashSodaCan()
    {
        if (instance.LeftHandIsBusy())
        {
            return;
        }
        instance.itemToThrow = 0;
        instance.animator.SetTrigger("SetSmashSoda");
    }

    internal static void PlayBootBloody()
    {
        instance.animator.SetTrigger("SetBootBloody");
        // Blocks Update's phone handling and forces the phone on until SetStandardPhoneUse runs.
        instance.awfulUpdateBlocker = true;
        instance.ChangePhoneIsOn(true);
    }

    internal static void SmashSodaWhisky()
    {
        instance.itemToThrow = 1;
        instance.animator.SetTrigger("SetThrow");
    }

    internal static void SmashSodaBeer()
    {
        instance.itemToThrow = 2;
        instance.animator.SetTrigger("SetThrow");
    }

    internal static void ShowDeathHand()
    {
        instance.animator.SetTrigger("SetDead");
    }

    public void ThrowSodaCan()
    {
        if (instance.LeftHandIsBusy())
        {
            return;
        }
        GameObject go;

        // Spawns one unit in front of the camera with the camera's rotation, parented beside the
        // player.
        Vector3 throwPos = PlayerCameraControl.instance.transform.position + PlayerCameraControl.instance.transform.forward;
        if (itemToThrow == 0)
        {
            // The upgrade swaps in the explosive can, shows its perk message and counts toward an
            // achievement.
            if (PlayerDataHelper.instance.HasGeneralUpgrade(HeroUpgradeGeneral.HeroUpgradeType.SodaGrenade))
            {
                go = Instantiate(sodaCanToThrowExplosive, throwPos, PlayerCameraControl.instance.transform.rotation, MainPlayer.instance.transform.parent);
                InGameHud.instance.perksHud.ShowMessageTimer(PerksHud.PerkHudMessage.SodaGrenade, 1, false);
                GameDataHelper.FlagAchievCount(26);
            }
            else
            {
                go = Instantiate(sodaCanToThrow, throwPos, PlayerCameraControl.instance.transform.rotation, MainPlayer.instance.transform.parent);
            }
        }
        else if (itemToThrow == 1)
        {
            go = Instantiate(whiskyToThrow, throwPos, PlayerCameraControl.instance.transform.rotation, MainPlayer.instance.transform.parent);
        }
        else
        {
            go = Instantiate(beerToThrow, throwPos, PlayerCameraControl.instance.transform.rotation, MainPlayer.instance.transform.parent);
        }
        go.GetComponent<ThrowableSodaCan>().InitAsThrowByPlayer();

    }

    internal Color GetCurrentColor()
    {
        return lastColor;
    }

    /// <summary>
    /// 0 soda, 1 whisky, any other value beer.
    /// </summary>
    int itemToThrow = 0;

    public PhoneMode phoneMode;
    public TamagotchanSystem tamagotchiSystem;


    public GameObject phoneObject;

    public GameObject sodaCanToThrow;
    public GameObject sodaCanToThrowExplosive;
    public GameObject whiskyToThrow;
    public GameObject beerToThrow;
    bool hasSodaToThrowOut;

    Sprite offlineSprite;
    Sprite onlineSprite;

    public GameObject offlineMark;

    /// <summary>
    /// Set on the first Initialize so later calls only re-check ownership.
    /// </summary>
    bool bstart;
    bool phoneIsOn;

    public GameObject enterOfflineModeAnimation;
    public GameObject hasElevatorKeyWarning;
    public GameObject hasBossWarning;

    /// <summary>
    /// No-time state seen by the last CheckOfflineMode call.
    /// </summary>
    bool wasOffline;

    bool onRising;
    float risingtime;
    /// <summary>
    /// Counts down 0.1 s between toggles of the white background.
    /// </summary>
    float blinko;
    float bgBlinkTime;
    public Color colorOffline;

    /// <summary>
    /// Set by the drink face setters and cleared by ShowNextFrame. While set, SetTimeLeft shows the
    /// face instead of the pickup card.
    /// </summary>
    bool forceSpriteShow;

    public Image pickupIcon;
    bool hasPickupEquipped;

    float damageSymbolInterval;

    /// <summary>
    /// Runs from Awake and may run again. A second component that finds instance already taken
    /// disables itself. The offline and online sprites are cached here before SetDamageRatio
    /// reassigns them.
    /// </summary>
    internal void Initialize()
    {
        if (bstart)
        {
            if (instance != this)
                enabled = false;
            return;
        }
        bstart = true;

        if (instance)
        {
            enabled = false;
            return;
        }
        faceRenderer = faceRendererOnline;
        damageSymbol.enabled = false;

        instance = this;
        animator = GetComponent<Animator>();
        animator.writeDefaultValuesOnDisable = true;

        offlineSprite = offlineMode.GetComponent<Image>().sprite;
        onlineSprite = healthbar.sprite;

    }

    bool isFinishBlocked;
    public HudCardShow hudCardShow;

    void Awake()
    {
        Initialize();
    }

    /// <summary>
    /// Each call restarts a 0.1 s hand-off. Calling it every frame keeps the phone down.
    /// </summary>
    public static void FlagSecondHandOff()
    {
        if (!instance)
        {
            return;
        }

        if (instance.awfulUpdateBlocker)
        {
            return;
        }
        handOffTime = 0.1f;
        instance.ChangePhoneIsOn(false);
    }


    /// <summary>
    /// The timers, the timer text and the warnings update before the early returns, so they keep
    /// working while dead or blocked.
    /// </summary>
    void Update()
    {

        if (staticEffectTime > 0)
        {
            staticEffectTime -= Time.deltaTime;
            if (staticEffectTime <= 0)
            {
                staticEffect.SetActive(false);
            }
        }

        if (damageSymbolInterval > 0)
        {
            damageSymbolInterval -= Time.deltaTime;
            if (damageSymbolInterval <= 0)
            {
                damageSymbol.enabled = false;
            }
        }

        UpdateDisplayOfTimer();
        hasElevatorKeyWarning.SetActive(MainPlayer.instance.hasElevatorKey);
        hasBossWarning.SetActive(bossFlagged);

        if (MainPlayer.IsOnElevator())
        {
            PaintHudColor(Color.blue);
        }

        // Death stops the hand-off and idle animation.
        if (MainPlayer.IsDead())
        {
            lastRatio = 10;
            return;
        }

        CheckOfflineMode();

        MainPlayer.instance.NoTimeMode();

        if (!phoneUseOnline)
        {
            return;
        }

        if (berserkOnline)
        {
            return;
        }

        if (awfulUpdateBlocker)
        {

            return;
        }

        // The countdown runs below zero. ForceShowPhone relies on that when it sets a large
        // negative value.
        handOffTime -= Time.deltaTime;
        if (phoneIsOn)
        {
            if (handOffTime > 0)
            {
                ChangePhoneIsOn(false);
            }
        }
        else
        {
            if (handOffTime <= 0)
            {
                ChangePhoneIsOn(true);
                switch (phoneMode)
                {
                    case PhoneMode.Phone:
                        tamagotchiSystem.gameObject.SetActive(false);
                        phoneObject.SetActive(true);
                        break;
                    case PhoneMode.Tamagotchi:
                        tamagotchiSystem.gameObject.SetActive(true);
                        phoneObject.SetActive(false);
                        break;
                    default:
                        break;
                }

            }
        }

        // The idle face advances only when none of the early returns fired.
        frameTime -= Time.deltaTime;
        if (frameTime < 0)
        {
            ShowNextFrame();
        }
    }

    /// <summary>
    /// Keeps the flag and the animator's IsPhoneOn bool in step.
    /// </summary>
    private void ChangePhoneIsOn(bool newval)
    {
        phoneIsOn = newval;
        animator.SetBool("IsPhoneOn", newval);
    }

    private void CheckOfflineMode()
    {
        bool noTime = MainPlayer.instance.NoTimeMode();
        // On a mode change, faceRenderer points at the other image and keeps the current sprite,
        // so the face does not jump.
        if (noTime != wasOffline)
        {
            //update the graphic states
            Sprite lastSprite = null;
            if (faceRenderer)
            {
                lastSprite = faceRenderer.sprite;
            }

            if (noTime)
            {
                faceRenderer = faceRendererOffline;
            }
            else
            {
                faceRenderer = faceRendererOnline;
            }

            if (lastSprite)
            {
                faceRenderer.sprite = lastSprite;
            }
        }
        wasOffline = noTime;

        // These widgets are set every frame, not only on a change.
        offlineMark.SetActive(noTime);
        healthbar.gameObject.SetActive(!noTime);
        healthbarOffline.gameObject.SetActive(noTime);
        heartbeatbar.gameObject.SetActive(!noTime);
        heartbeatbarOffline.gameObject.SetActive(noTime);
    }

    internal void SetBerserkMode(bool v)
    {
        // The Reset trigger plays first. While the flag is set, LeftHandIsBusy is true and Update
        // skips the phone logic.
        animator.SetTrigger("Reset");
        berserkOnline = v;
    }

    void UpdateDisplayOfTimer()
    {
        timeTextToOutput = timerTextToShow;
        // An unchanged text blinks with a 0.35 s period. A new text shows at once and restarts the
        // period.
        if (timerTextToShow == lastTimerText)
        {
            blinkTimer -= Time.deltaTime;
            if (blinkTimer < 0)
            {
                blinkTimer = 0.35f;
                blinkHidden = !blinkHidden;
            }
            if (blinkHidden)
            {
                timeTextToOutput = "";
            }
        }
        else
        {
            blinkHidden = false;
            blinkTimer = 0.35f;
        }

        if (MainPlayer.instance.NoTimeMode())
        {
            timerTextToShow = GetHealthPercent();
        }

        if (MainPlayer.instance.NoTimeMode())
        {
            timerTextOffline.text = timerTextToShow;
        }
        else
        {
            timerTextOnline.text = timerTextToShow;
        }
    }

    public void ForceFullGreen()
    {
        PaintHudColor(Color.green);
        healthbar.fillAmount = 1;
        healthbarOffline.fillAmount = 1;
        heartbeatbar.fillAmount = 1;
        heartbeatbarOffline.fillAmount = 1;
        // Resetting lastRatio means the next SetDamageRatio compares against full health.
        lastRatio = 1;
    }

    /// <summary>
    /// Toggles the white background every 0.1 s. When bgBlinkTime runs out it ends enabled. It runs
    /// only when SetDamageRatio calls it.
    /// </summary>
    private void UpdateBgBlink()
    {
        bgBlinkTime -= Time.deltaTime;
        blinko -= Time.deltaTime;
        if (blinko < 0)
        {
            blinko += 0.1f;
            enableit = !enableit;
        }
        if (bgBlinkTime <= 0)
        {
            enableit = true;
        }
        foreach (Image image in whiteBackground)
        {
            image.enabled = enableit;
        }
    }

    public void SetDamageRatio(float ratio)
    {
        ratio = Mathf.Clamp01(ratio);

        // A rise starts two seconds of rising and of background blink. An equal ratio renews
        // rising only. A drop lets rising run out.
        if (lastRatio < ratio)
        {
            onRising = true;
            risingtime = 2;
            bgBlinkTime = 2;
        }
        else if (lastRatio == ratio)
        {
            onRising = true;
            risingtime = 2;
        }

        if (bgBlinkTime > 0)
        {
            UpdateBgBlink();
        }

        if (onRising)
        {
            risingtime -= Time.deltaTime;
            if (risingtime <= 0)
            {
                onRising = false;
            }
            // onRiseValue moves 10 per second toward 1 while rising and toward 0 otherwise.
            onRiseValue += Time.deltaTime * 10;
        }
        else
        {
            onRiseValue -= Time.deltaTime * 10;
        }
        onRiseValue = Mathf.Clamp01(onRiseValue);

        if (MainPlayer.IsOnElevator())
        {
            healthbar.sprite = onlineSprite;
            healthbarOffline.sprite = onlineSprite;
            PaintHudColor(Color.blue);
        }
        else if (MainPlayer.instance.OnOfflineMode())
        {
            PaintHudColor(Color.Lerp(Color.red, colorOffline, onRiseValue));
        }
        else
        {

            healthbar.sprite = onlineSprite;
            healthbarOffline.sprite = onlineSprite;
            Color co = Color.green;
            // 0.75 gives the colour halfway between yellow and green; 0.25 gives the colour
            // halfway between red and yellow.
            if (ratio > 0.5f)
            {
                co = Color.Lerp(Color.yellow, Color.green, (ratio - 0.5f) * 2);
            }
            else
            {
                co = Color.Lerp(Color.red, Color.yellow, ratio * 2);
            }
            PaintHudColor(co);
        }

        lastBg.sprite = healthbar.sprite;
        lastRatio = ratio;
        healthbar.fillAmount = ratio;
        healthbarOffline.fillAmount = ratio;
        // Both bars end up filled to the original ratio. The inverted value only picks the face
        // row.
        ratio = 1 - ratio;
        heartbeatbar.fillAmount = (1 - ratio);
        heartbeatbarOffline.fillAmount = (1 - ratio);

        // Uses integer half the row count. With 8 rows, a ratio of 1 gives row 0, 0.3 gives
        // round(0.7 × 4) = 3, and 0 gives 4, clamped to 3.
        int index = Mathf.RoundToInt(ratio * (instance.faceSet.Length / 2));
        index = Mathf.Clamp(index, 0, instance.faceSet.Length / 2 - 1);
        instance.setIndex = index;
    }

    void PaintHudColor(Color newColor)
    {
        // Stored so GetCurrentColor returns it.
        lastColor = newColor;
        foreach (var item in imagesToChangeColor)
        {
            item.color = newColor;
        }
    }

    public static float GetHealthRatio()
    {
        // Full health when no phone exists.
        if (!instance)
        {
            return 1;
        }
        return MainPlayer.instance.GetRealHealthRatio();
    }

    public void ShowFinishBlockedWarning()
    {
        bossFinishBlockedWarning.SetActive(MainPlayer.instance.dashFinishBlocked);
    }

    internal void ResetPhoneAnimation()
    {
        Debug.Log("-=Reset PHone Animation=-");
        ShowMascot(false);
        bossFinishBlockedWarning.SetActive(false);
        animator.SetTrigger("Reset");
        bossFlagged = false;
    }
    internal void ShowPhoneIddle()
    {
        SetStandardPhoneUse(true);
        animator.SetTrigger("SetShow");
    }

    internal void ForceShowPhone()
    {
        // Puts the hand-off well past expiry so Update keeps the phone up.
        handOffTime = -666;
        ChangePhoneIsOn(true);
        ShowPhoneIddle();
    }

    internal void ShowPhoneSlowly()
    {
        animator.SetTrigger("SetShowSlow");
    }

    internal void ShowWaitGO(bool v)
    {
        goImage.gameObject.SetActive(v);
    }

    public static void ShowHeathGain()
    {
        instance.timerAnimator.SetTrigger("SetUp");
    }


    /// <summary>
    /// Row for the health-based face. Censoring adds 4.
    /// </summary>
    private static int FIN()
    {
        if (BloodSwitcher.CensorOn())
        {
            return instance.setIndex +4;
        }
        return instance.setIndex;
    }

    public static void SetDamageFace(int dirIndex)
    {
        // dirIndex 0 is front, 1 left and 2 right; any other value leaves the sprite. frameTime
        // holds the hurt face for 1.2 s. The 0.5 s blink advances only while SetDamageRatio runs.
        instance.timerAnimator.SetTrigger("SetDown");

        ShowDamageWarning();
        instance.bgBlinkTime = 0.5f;

        instance.frameTime = 1.2f;
        if (dirIndex == 0)
        {
            instance.faceRenderer.sprite = instance.faceSet[FIN()].hurtFront;
        }
        else if (dirIndex == 1)
        {
            instance.faceRenderer.sprite = instance.faceSet[FIN()].hurtLeft;
        }
        else if (dirIndex == 2)
        {
            instance.faceRenderer.sprite = instance.faceSet[FIN()].hurtRight;
        }
    }

    private static void ShowDamageWarning()
    {
        if (GameDataHelper.i.showWarningOnDamage)
        {
            instance.damageSymbol.enabled = true;
            instance.damageSymbol.gameObject.SetActive(true);
            // The symbol stays for one second, and SetTimeLeft hides the heart, the face and the
            // card while it is enabled.
            instance.damageSymbolInterval = 1;
        }
    }

    public static void SetAngerFace()
    {

        instance.frameTime = 1.2f;
        instance.faceRenderer.sprite = instance.faceSet[FIN()].angerFace;
    }

    public static void SetHappyFace()
    {

        instance.frameTime = 1.2f;
        instance.faceRenderer.sprite = instance.faceSet[FIN()].happyFace;
    }

    public void PlayDrinkingSoda(bool forced = false)
    {
        if (!forced)
        {
            instance.animator.SetTrigger("SetDrinkSoda");
        }
        else
        {
            instance.animator.SetTrigger("SetDrinkSodaHigh");
        }
    }

    /// <summary>
    /// Meant to be called repeatedly. It moves to the next frame every 0.2 s, wrapping around, and
    /// keeps resetting frameTime so the idle face does not return. It uses row 0, or row 4 when
    /// censoring is on, regardless of health.
    /// </summary>
    public static void SetSodaFace()
    {
        instance.forceSpriteShow = true;
        instance.dmbTimer -= Time.deltaTime;
        if (instance.dmbTimer < 0)
        {
            instance.dmbIndex++;
            if (instance.dmbIndex >= instance.faceSet[FINZ()].sodaAni.Length)
            {
                instance.dmbIndex = 0;
            }
            instance.dmbTimer = 0.2f;
        }

        instance.frameTime = 0.2f;
        instance.faceRenderer.sprite = instance.faceSet[FINZ()].sodaAni[instance.dmbIndex];
    }


    public static void SetWhiskyFace()
    {
        instance.forceSpriteShow = true;
        instance.dmbTimer -= Time.deltaTime;
        if (instance.dmbTimer < 0)
        {
            instance.dmbIndex++;
            if (instance.dmbIndex >= instance.faceSet[FINZ()].whiskyAni.Length)
            {
                instance.dmbIndex = 0;
            }
            instance.dmbTimer = 0.2f;
        }

        instance.frameTime = 0.2f;
        instance.faceRenderer.sprite = instance.faceSet[FINZ()].whiskyAni[instance.dmbIndex];
    }

    public static void SetBeerFace()
    {
        instance.forceSpriteShow = true;
        instance.dmbTimer -= Time.deltaTime;
        if (instance.dmbTimer < 0)
        {
            instance.dmbIndex++;
            if (instance.dmbIndex >= instance.faceSet[FINZ()].beerAni.Length)
            {
                instance.dmbIndex = 0;
            }
            instance.dmbTimer = 0.2f;
        }

        instance.frameTime = 0.2f;
        instance.faceRenderer.sprite = instance.faceSet[FINZ()].beerAni[instance.dmbIndex];
    }

    /// <summary>
    /// Advances the current row's idle frame, wrapping to the start. It restores iddleFrameTime and
    /// ends any forced drink face.
    /// </summary>
    private void ShowNextFrame()
    {
        currentFrame++;
        if (currentFrame >= faceSet[FIN()].iddleAni.Length)
        {
            currentFrame = 0;
        }

        FIN();
        instance.faceRenderer.sprite = instance.faceSet[FIN()].iddleAni[currentFrame];
        frameTime = iddleFrameTime;
        forceSpriteShow = false;
    }

    /// <summary>
    /// Shared frame index and timer for the soda, whisky and beer faces.
    /// </summary>
    int dmbIndex;
    float dmbTimer;


    private static int FINZ()
    {
        if (BloodSwitcher.CensorOn())
        {
            return 4;
        }
        return 0;
    }

    internal void FlagPlayerWithWeapon(bool v)
    {
        // Sets the animator's IsPlayerWithWeapon bool.
        animator.SetBool("IsPlayerWithWeapon", v);
    }
}
