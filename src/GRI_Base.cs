/*
 * Drives a weapon's Animator for both player and enemy use. Parameter names are hashed once into
 * static ids, and every setter first calls GRIAwake so the cached Animator exists even before
 * Awake has run. Fire requests either set triggers or jump straight into a named state through
 * ChangeAnimationState. That state's optional follow-up is played by UpdateStateP once the first
 * state's length has counted down in Update. Subclasses hook in through the virtual GRIUpdate,
 * GRIOnEnable, fire and reload methods, and a bloodied flag is kept alongside.
 */
using UnityEngine;

public class GRI_Base : MonoBehaviour
{
    public bool isEnemy = true;

    /// <summary>
    /// Held-trigger state, read only in LateUpdate, where it drives the FireTrigger bool while
    /// avoidInstantShotState is set.
    /// </summary>
    internal bool triggerIsDown;

    internal Animator animator;

    private static readonly int IsReloadingBool = Animator.StringToHash("IsReloading");

    internal static readonly int IsAttackingBool = Animator.StringToHash("IsAttacking");

    internal static readonly int forceShootTrigger = Animator.StringToHash("ForceShoot");

    private static readonly int IsAimViewingBool = Animator.StringToHash("IsAimViewing");

    private static readonly int AttackTrigger = Animator.StringToHash("Attack");

    private static readonly int WeaponOff = Animator.StringToHash("WeaponOff");

    private static readonly int AimViewTrigger = Animator.StringToHash("AimView");

    private static readonly int QntBulletsInt = Animator.StringToHash("QntBullets");

    public static readonly int SpecialTrigger = Animator.StringToHash("_special");

    public static readonly int FireTrigger = Animator.StringToHash("_trigger");

    public static readonly int ReloadTrigger = Animator.StringToHash("_reload");

    public static readonly int ComboTrigger = Animator.StringToHash("_combo");

    public static readonly int UnequipedTrigger = Animator.StringToHash("_unequiped");

    public static readonly int IntroFastTrigger = Animator.StringToHash("_fastintro");

    private static readonly int AimFloat = Animator.StringToHash("Aim");

    public bool useSingleShotMisc;

    [SerializeField]
    public bool isBloody;

    private bool awakened;

    private bool hasAnimator;

    /// <summary>
    /// When set, the single-shot methods skip their instant animation, and LateUpdate instead
    /// mirrors triggerIsDown into the FireTrigger bool every frame.
    /// </summary>
    public bool avoidInstantShotState;

    internal string currentState;

    internal string nextState;

    /// <summary>
    /// Seconds left before nextState is played; zero or below means no follow-up is pending.
    /// </summary>
    private float stateTimeOut;

    /// <summary>
    /// Stored so that OnEnable can send it again each time the object is re-enabled.
    /// </summary>
    private bool usesFastIntro = true;

    internal bool IsBloody()
    {
        return isBloody;
    }

    public void SetCleaned()
    {
        isBloody = false;
    }

    public void SetBloody()
    {
        isBloody = true;
        // Besides setting the flag, this also makes a static call on BloodySwordImage.
        BloodySwordImage.FlagUrgentCleanThing();
    }

    private void Awake()
    {
        GRIAwake();
    }

    /// <summary>
    /// Idempotent: awakened makes later calls no-ops, so every setter below can call it safely before
    /// Awake has run. hasAnimator records whether an Animator was found.
    /// </summary>
    public virtual void GRIAwake()
    {
        if (awakened)
        {
            return;
        }
        animator = GetComponent<Animator>();
        if ((bool)animator)
        {
            // Makes the Animator write default values back to the properties it animates when it
            // is disabled.
            animator.writeDefaultValuesOnDisable = true;
            hasAnimator = true;
        }
        awakened = true;
    }

    private void Update()
    {
        GRIUpdate();
        UpdateStateP();
    }

    private void LateUpdate()
    {
        // Runs after every Update, so the fire bool reflects the trigger state held at the end of
        // the frame.
        if (avoidInstantShotState)
        {
            animator.SetBool(FireTrigger, triggerIsDown);
        }
    }

    private void OnEnable()
    {
        GRIAwake();
        // Sends the stored fast-intro flag on every enable, before subclasses run GRIOnEnable.
        if ((bool)animator)
        {
            animator.SetBool(IntroFastTrigger, usesFastIntro);
        }
        GRIOnEnable();
    }

    public virtual void GRIUpdate()
    {
    }

    public virtual void GRIOnEnable()
    {
    }

    public void SetTrigger(bool newTriggerState)
    {
        triggerIsDown = newTriggerState;
    }

    public void SetAnimatorBool(int key, bool value)
    {
        GRIAwake();
        animator.SetBool(key, value);
    }

    public void SetAnimatorBool(string key, bool value)
    {
        GRIAwake();
        animator.SetBool(key, value);
    }

    public virtual void SetAnimatorTrigger(int key)
    {
        GRIAwake();
        animator.SetTrigger(key);
    }

    public virtual void SetAnimatorTrigger(string key)
    {
        GRIAwake();
        animator.SetTrigger(key);
    }

    /// <summary>
    /// Reports whether an Animator exists: after the first GRIAwake it trusts hasAnimator,
    /// otherwise it runs GRIAwake and checks the field.
    /// </summary>
    private bool aniinittest()
    {
        if (awakened)
        {
            return hasAnimator;
        }
        GRIAwake();
        return animator != null;
    }

    internal virtual void UnequipIt()
    {
        // UnequipedTrigger is an int, so the call below resolves to SetTrigger(int) and fires an
        // Animator trigger, not the bool overload that sets triggerIsDown.
        if (!(bool)animator && !aniinittest())
        {
            return;
        }
        SetTrigger(UnequipedTrigger);
    }

    public virtual void SetTrigger(string trigger)
    {
        GRIAwake();
        animator.SetTrigger(trigger);
    }

    public virtual void SetTrigger(int trigger)
    {
        GRIAwake();
        animator.SetTrigger(trigger);
    }

    internal virtual void CallReloadAnimation()
    {
        // While the player is drinking, the alternate "_reload2" trigger replaces the normal
        // reload trigger.
        if (MainPlayer.instance.IsDrinking())
        {
            SetTrigger("_reload2");
        }
        else
        {
            SetTrigger(ReloadTrigger);
        }
    }

    internal void CallReloadAnimationSoda()
    {
        SetTrigger("_reload2");
    }

    internal void CallReloadExtraAnimation()
    {
        SetTrigger("_reload_v3");
    }

    public void TriggerWeaponUnequipped()
    {
        gameObject.SetActive(value: false);
    }

    internal void SetFireAnimation(bool isAttackingAnimation)
    {
        // Player weapons only: the FireTrigger bool is written directly, and enemies ignore the
        // call.
        if (!isEnemy)
        {
            SetAnimatorBool(FireTrigger, isAttackingAnimation);
        }
    }

    internal virtual void SetFireAnimation()
    {
        // For player weapons, useSingleShotMisc fires the "_singleShot" trigger and otherwise
        // jumps straight into the "shot" state. Nothing happens while avoidInstantShotState lets
        // LateUpdate drive firing.
        if (avoidInstantShotState)
        {
            return;
        }
        if (!isEnemy)
        {
            if (useSingleShotMisc)
            {
                SetAnimatorTrigger("_singleShot");
            }
            else
            {
                ChangeAnimationState("shot");
            }
        }
    }

    internal virtual void SetFireAnimationC()
    {
        // Uses the same gating as SetFireAnimation, but both branches jump into the "shot c"
        // state.
        if (avoidInstantShotState)
        {
            return;
        }
        if (!isEnemy)
        {
            if (useSingleShotMisc)
            {
                ChangeAnimationState("shot c");
            }
            else
            {
                ChangeAnimationState("shot c");
            }
        }
    }

    public virtual void PlayShootingEffects()
    {
    }

    /// <summary>
    /// Example: ChangeAnimationState("shot", "next") plays shot at once. If that state lasts 0.5 s,
    /// UpdateStateP plays "next" about 0.5 s of frames later with an empty follow-up, so the chain
    /// stops there.
    /// </summary>
    public virtual void ChangeAnimationState(string newState, string nextState = "")
    {
        GRIAwake();
        // GRIAwake has just run, so aniinittest returns hasAnimator here. Without an Animator the
        // call only logs and leaves the state fields unchanged.
        if (!animator && !aniinittest())
        {
            Debug.Log("!!!! oi, eu nao tenho animator: " + base.name);
            return;
        }
        animator.Play(newState);
        // Applies the Play immediately, so the state info read below already belongs to the new
        // state rather than the previous one.
        animator.Update(0f);
        currentState = newState;
        this.nextState = nextState;
        if (nextState != "")
        {
            stateTimeOut = animator.GetCurrentAnimatorStateInfo(0).length;
        }
    }

    /// <summary>
    /// Runs each frame after GRIUpdate. It counts the timeout down by frame time and, once it
    /// reaches zero or below, plays the stored nextState.
    /// </summary>
    private void UpdateStateP()
    {
        if (stateTimeOut > 0f)
        {
            stateTimeOut -= Time.deltaTime;
            if (stateTimeOut <= 0f)
            {
                ChangeAnimationState(nextState);
            }
        }
    }

    public void SetComboBool(int state)
    {
        // Any positive state sets the combo bool true; zero or a negative value clears it.
        SetAnimatorBool(ComboTrigger, state > 0);
    }

    internal void ReplayIntro(bool v)
    {
        SetFastIntro(v);
        // Switching the Animator's object off and on runs OnEnable again, which resends the new
        // fast-intro flag as the Animator restarts.
        animator.gameObject.SetActive(value: false);
        animator.gameObject.SetActive(value: true);
    }

    internal void SetFastIntro(bool v)
    {
        // Fetches the Animator directly rather than through GRIAwake, so awakened and hasAnimator
        // are left as they were.
        if (!animator)
        {
            animator = GetComponent<Animator>();
        }
        usesFastIntro = v;
        animator.SetBool(IntroFastTrigger, v);
    }

    public virtual void SetAsBerserkWeapon()
    {
    }

    internal virtual void OwnerWasKilled()
    {
    }

    public void ScreenshakeHelper(float v)
    {
        // Does nothing when no PlayerCameraControl instance exists.
        if ((bool)PlayerCameraControl.instance)
        {
            PlayerCameraControl.instance.SetScreenShake(v);
        }
    }
}
