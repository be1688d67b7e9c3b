/*
 * Drives a segmented boss health bar. ShowBossBar activates it for a character, and Update then
 * fills it and follows that character's health each frame. When the character enters finish mode,
 * the bar switches to a finish display or breaks. The state field orders this: 0 fills the bar
 * from empty, 1 follows health directly, and 2 marks the finish display as shown. UpdateHealth
 * turns a 0–1 ratio into enabled Image segments, and static fields hold the last boss and whether
 * boss mode is on.
 */
using UnityEngine;
using UnityEngine.UI;

public class BossLifeBar : MonoBehaviour
{

    public GameObject barObj;
    bool isOn;
    /// <summary>
    /// Segment images; UpdateHealth enables the first N of each array, with N always derived from
    /// bars.Length.
    /// </summary>
    public Image[] bars;
    public Image[] barsR;
    public Image[] barsB;

    public bool isBossBar=true;
    public Text bossName;
    public Text timer;
    Animator animator;

    int state;
    /// <summary>
    /// Ratio shown while filling in state 0; it rises by Time.deltaTime per frame, so a full bar
    /// takes one second to fill.
    /// </summary>
    float rato;
    /// <summary>
    /// Compared in ShowBossBar so boss music restarts only for a different boss; HideBossBar clears
    /// it.
    /// </summary>
    public static CharacterZero lastBoss;

    /// <summary>
    /// Lets Awak run once, whether Awake or ShowBossBar reaches it first, so a later Awake can't
    /// hide a bar just shown.
    /// </summary>
    bool woken;

    private void Awake()
    {
        Awak();
    }
    void Awak()//was made to wake up before initialisation/subscriptions, but Awake is triggered AFTER
    {
        if (woken) return;
        animator = GetComponent<Animator>();
        if (isBossBar) HideBossBar();
        woken = true;
    }

    internal bool OnFinishHimMode()
    {
        return (state == 2);
    }

    // Update is called once per frame
    void Update()
    {
        if (!isBossBar)return;
        if (isOn)
        {
            // Health is followed only while the character exists and isn't in finish mode;
            // otherwise the finish branch runs.
            if (character && (!character.OnFinishMode()))
            {


                if (state == 0)
                {
                    float ratoNow = character.healthCurrent / character.healthMax;
                    rato+=Time.deltaTime;
                    // Fill done: the ratio is clamped to current health and state moves to 1.
                    if (rato>ratoNow)
                    {
                        rato = ratoNow;
                        state = 1;
                        lastUpdatedHealth = 1f;
                    }

                    // colorsAhead draws barsB one and barsR two segments beyond the main fill and
                    // suppresses the damage animation.
                    UpdateHealth(rato,true);
                }
                else UpdateHealth(character.healthCurrent/character.healthMax);
            }
            else
            {
                //StartFinish
                if (MadMulletCopTM.instance.OnGameMode()) {
                    // A finished fill (state 1) shows the finish display once; state 2 keeps the
                    // dash instruction up; a bar still filling breaks instead.
                    if (state == 1) { ShowOnFinish();                     
                
                    }
                    else if (state == 2)
                    {
                        InstructionTexts.instance.ShowMessage("dash finish instruction", true);
                    }
                    else
                    {
                        HideBossBar(true);
                    } 
                }
                else
                {
                    HideBossBar(true);
                }
            }
        }
    }

    void ShowOnFinish()
    {
        Debug.Log("Bossbar: SHOW ON FINISH!" + character.healthCurrent);
        UpdateHealth(0, false);

        timer.text = "";

        animator.SetTrigger("onFinish");
        state = 2;
    }

    public static float MinBossHealthOnFinishHim = 0.001f;

    public void DBB()
    {
        DisableBossBar();
    }

    void DisableBossBar()
    {
        HideBossBar();
        particles.Stop();
    }

    /// <summary>
    /// Both paths end boss mode, hide the dash instruction and clear lastBoss; only the
    /// non-breaking path deactivates the object, while breaking empties the bar silently and fires
    /// onBreak.
    /// </summary>
    void HideBossBar(bool showAsBreaking=false)
    {
        Debug.Log($"HIDE BOSS BAR. Break it too: {showAsBreaking}");
        InstructionTexts.instance.ShowMessage("dash finish instruction", false);
        isOnBossMode = false;
        isOn = false;
        lastBoss = null;
        if (!showAsBreaking)
        {
            animator.enabled = false;
            gameObject.SetActive(false);
        }
        else
        {
            UpdateHealth(0, false, false);
            if (animator)
            {
                animator.SetTrigger("onBreak");
            }
            else
            {
                Debug.Log("Know error nullref: bossLifeBar animator is null. why? HideBossBar()");
            }
        }
    }

    internal static bool isOnBossMode = false;

    /// <summary>
    /// Re-enters boss mode at state 1, skipping the fill and keeping the current character.
    /// </summary>
    internal void Recover()
    {
        Debug.Log("R bss");
        isOnBossMode = true;
        animator.SetTrigger("onInit");
        isOn = true;
        state = 1;
    }

    internal void ShowKill()
    {
        HideBossBar(true);
    }

    internal void UpdateFinishTime(float finishHimTimer)
    {
        string timerText = HudPhone.FormatTime(finishHimTimer);
        timer.text = (timerText ?? "");
    }

    CharacterZero character;
    /// <summary>
    /// Ensures Awak ran, then activates the bar empty at state 0 so Update fills it; music plays
    /// only for a new boss, with playBossMusic set and a character that isn't a CharacterBoss81.
    /// </summary>
    public void ShowBossBar(CharacterZero character, bool playBossMusic = true)
    {
        Debug.Log("SHOW BOSS BAR!" + gameObject.scene.name);
        HudPhone.instance.FlagBossNearby(false);

        Awak();

        gameObject.SetActive(true);
        isOnBossMode = true;
        state = 0;
        if (lastBoss != character && playBossMusic && !(character as CharacterBoss81))
        {
            MusicPlayer.instance.PlayBossMusic();
        }

        lastBoss = character;

        this.character = character;
        UpdateHealth(0,true);
        if (isBossBar) bossName.text = StringMap.getText(character.name)?? "";
        animator.enabled = true;
        isOn = true;

        animator.SetTrigger("onInit");
    }

    void PlayDamage()
    {
        if (animator)
        {
            animator.SetTrigger("onDamage");
        }
        else
        {
            Debug.Log("Know error nullref: bossLifeBar animator is null. why? PlayDamage()");
        }

    }



    /// <summary>
    /// A new ratio below this triggers the damage animation.
    /// </summary>
    float lastUpdatedHealth = 1;
    public ParticleSystem particles;
    public void PlayBreakingParticles()
    {
        particles.Play();
    }

    public void UpdateBar(float ratio)
    {
        UpdateHealth(ratio, false, false);
    }

    /// <summary>
    /// Example with 10 bars and ratio 0.44: progress rounds 4.4 to 4, so bars 0–3 show; with
    /// colorsAhead barsB show 5 and barsR 6. Clamping keeps counts within the arrays.
    /// </summary>
    void UpdateHealth(float ratio, bool colorsAhead = false, bool showDamage = true)
    {
        
        ratio = Mathf.Clamp01(ratio);
        if (!colorsAhead && showDamage && (ratio < lastUpdatedHealth))
        {
            PlayDamage();
        }
        lastUpdatedHealth = ratio;

        int progress = Mathf.RoundToInt(ratio * (float)bars.Length);
        int progress2 = progress;
        int progress3 = progress;
        if (colorsAhead)
        {
            progress3 += 1;
            progress2 += 2;
        }

        for (int i=0;i< bars.Length;i++)
        {
            bars[i].enabled = i < progress;
        }

        for (int i = 0; i < barsR.Length; i++)
        {
            barsR[i].enabled = i < progress2;
        }

        for (int i = 0; i < barsB.Length; i++)
        {
            barsB[i].enabled = i < progress3;
        }

    }

    internal void HideIfEnabled()
    {
        if(isOn)
        DisableBossBar();
    }
}
