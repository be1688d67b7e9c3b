/*
 * Door that opens once when kicked or damaged: it triggers its animator, opens an occlusion
 * portal, may kill enemies in front of it, fires configured events, and after a delay moves listed
 * objects to the Default layer. WasKicked is the kick entry; when a direction reference is set it
 * refuses kicks from the blocked side, then forwards to DoDamage. DoDamage sets health to -1 so
 * later hits are ignored, and CallKickOrDamageResult does the opening, guarded by isClosed.
 */
using System.Collections.Generic;
using UnityEngine;
using pelderen;
using UnityEngine.Events;

public class KickableDoor : Breakable
{
    internal Animator animator;
    public GameObject[] objsToSetAsDefaltWhenOpen;
    private OcclusionPortal occlusionPortal;
    public UnityEvent[] eventsOnDoorKick;
    public UnityEvent eventAfterDoorKick;
    /// <summary>
    /// When set, hits that would push along this transform's forward axis are refused.
    /// </summary>
    public Transform kickForwardOnlyVector2;
    public bool KillNearbyEnemies = true;
    public bool isKickOnly = false;
    public bool mayGlassKill = false;
    internal bool isClosed = true;
    public bool playKickSound = true;

    public override void StartChar()
    {
        base.StartChar();
        animator = GetComponent<Animator>();
        occlusionPortal = GetComponent<OcclusionPortal>();
    }

    internal override int WasKicked(float damageValue, Vector3 contactPoint, CharacterZero.DamageType damageType, Vector3 hitDirection)
    {
        // A door already opened reports success without doing anything.
        if (healthCurrent <= 0f)
        {
            return 1;
        }

        if (kickForwardOnlyVector2)
        {
            Vector3 left = kickForwardOnlyVector2.forward;
            // Flattened direction from contact to reference; a positive dot with the reference's
            // forward means the push goes along forward and is refused, e.g. a contact one unit
            // straight behind it gives dot 1.
            Vector3 right = kickForwardOnlyVector2.position - contactPoint;
            right.Normalize();

            Debug.DrawLine(contactPoint, kickForwardOnlyVector2.position, Color.yellow, 5f);
            left.y = 0f;
            right.y = 0f;
            // The replaced direction is what DoDamage gets, so its own side check sees the same
            // flattened vector.
            hitDirection = right;
            float dot = Vector3.Dot(left, right);
            if (dot > 0f)
            {
                if (damageType == CharacterZero.DamageType.Kick)
				{
                    MainPlayer.instance.MadeUnsuccessfulKick();
                    MainPlayer.ShowWrongWay(transform.position);
                }
                // -1 tells the caller the kick was refused.
                return -1;
			}
        }
        

        if (healthCurrent > 0f)
        {
            DoDamage(damageValue, contactPoint, damageType, hitDirection);
            kickableComponent.enabled = false;
        }

        return 1;
    }

    public override bool DoDamage(float damageValue, Vector3 contactPoint, CharacterZero.DamageType damageType, Vector3 hitDirection, CharacterZero attacker)
    {
        // Kick-only doors ignore every damage type except Push and Kick.
        if (isKickOnly && (damageType != CharacterZero.DamageType.Push && damageType != CharacterZero.DamageType.Kick))
        {
            return false;
        }

        if (kickForwardOnlyVector2)
        {
            if (Vector3.Dot(kickForwardOnlyVector2.forward, hitDirection.normalized) > 0f)
            {
                return false;
            }
        }

        if (healthCurrent > 0f)
        {
            // Health -1 marks the door as opened; both entry points test health first, so this
            // block runs once.
            healthCurrent = -1f;

            CallKickOrDamageResult();

            if (kickableComponent)
            {
                kickableComponent.enabled = false;
            }
            // Non-kick damage grants environmental score; kicks do not.
            if (damageType != CharacterZero.DamageType.Kick)
            {
                ScoreSystem.GrantScore(ScoreSystem.ScoreType.Environmental, transform.position, false);
            }
            return true;
        }

        return false;
    }

    public virtual void CallKickOrDamageResult()
    {
        if (!isClosed)
        {
            return;
        }
        animator = GetComponent<Animator>();
        if (animator)
        {
            if (playKickSound)
            {
                AudioManager.instance.PlayDoorOpening(transform.position);
            }
            animator.SetTrigger("setOpen");
            if (occlusionPortal)
            {
                occlusionPortal.open = true;
            }
        }
        if (KillNearbyEnemies)
        {
            // Enemies within 1.5 units in front of the door are killed and pushed horizontally
            // away from it, from a point half a unit below the door's position.
            List<EnemyController> enemyControllers = EnemyController.GetNearestEnemiesOnView(transform.position,
                transform.forward, 1.5f);
            bool hitAGlass = false;
            foreach (var enemyControl in enemyControllers)
            {

                if (enemyControl != null)
                {
                    Vector3 posPush = enemyControl.transform.position;
					// The flag is set only when at least one non-null enemy is hit, which leads to
					// the GlassKill voice line.
					if (mayGlassKill)
					{
                        hitAGlass = true;
					}
					posPush.y = transform.position.y;
					Vector3 diff2 = (enemyControl.transform.position - transform.position);
					diff2.y = 0;
					enemyControl.KillByPlayerVentKick(transform.position - Vector3.up * 0.5f, diff2, 1f);
                }
            }
            if (hitAGlass)
			{
                if (GameDataHelper.i.jackSaysKillQuotes)
                {
                    JackVoiceHelper.Say(JackVoiceCategory.JackVoiceCat.GlassKill);
                }
			}

            if (enemyControllers.Count > 0)
			{
                PlayerCameraControl.instance.SetScreenShake(2.5f);
            }
        }
        if (isClosed)
        {
            foreach (var ev in eventsOnDoorKick)
            {
                ev.Invoke();
            }
            // The after-kick event fires 0.05 s later and LateChanger 0.5 s later.
            Invoke("LateAfterKick", 0.05f);
        }
        isClosed = false;
        Invoke("LateChanger", 0.5f);
    }
    public void LateAfterKick()
    {
        eventAfterDoorKick.Invoke();
    }

    public void LateChanger()
    {
        foreach (var sp in objsToSetAsDefaltWhenOpen)
        {
            sp.layer = LayerMask.NameToLayer("Default");
        }
    }
}
