/*
 * A breakable that, instead of being destroyed, swaps one sprite object for another and stops
 * being kickable. It registers itself in Kickable.kickables while enabled and implements
 * IKickable, turning kicks into damage. wasTouched listeners run on every damage and every trigger
 * entry. When any listener is attached, the collider becomes a trigger after breaking so entries
 * still fire; otherwise it is disabled.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class BreakableSwap : Breakable, IKickable
{
    public GameObject spriteToDisable;
    public GameObject spriteToEnable;

    public delegate void WasTouched();
    public WasTouched wasTouched;

    private new void OnEnable()
    {
        OnEnableObj(this);
    }

    private new void OnDisable()
    {
        OnDisableObj(this);
    }

    /// <summary>
    /// The argument isn't read; this object itself is added or removed.
    /// </summary>
    public void OnEnableObj(IKickable kickObj)
    {
        Kickable.kickables.Add(this);
    }

    public void OnDisableObj(IKickable kickObj)
    {
        Kickable.kickables.Remove(this);
    }

    public bool isKickable=true;
    public bool kickableByDashOnly = true;
    public bool showKickAnimation = true;

    public override void StartChar()
    {
        base.StartChar();
    }

    //Kickable behaviour
    public bool IsKickable(bool isPlayerStanding)
    {
        if (!this.isKickable) return false;
        if (isPlayerStanding && kickableByDashOnly) return false;
        return true;
    }

    //IKickable interfacing

    public Vector3 GetPosition()
    {
        return transform.position;
    }

    public bool ShowKickAnimation()
    {
        return showKickAnimation;
    }
    public int ReceiveKick(float damageValue, Vector3 contactPoint, DamageType damageType, Vector3 hitDirection)
    {
        WasKicked(damageValue, contactPoint, damageType, hitDirection);
        return 1;
    }


    /// <summary>
    /// Unlike the base, this damages whatever the health and clears isKickable instead of disabling
    /// a Kickable.
    /// </summary>
    internal override int WasKicked(float damageValue, Vector3 contactPoint, DamageType damageType, Vector3 hitDirection)
    {
        DoDamage(damageValue, contactPoint, damageType, hitDirection);
        isKickable = false;
        return 1;
    }

    public override bool DoDamage(float damageValue, Vector3 contactPoint, DamageType damageType, Vector3 hitDirection, CharacterZero attacker = null)
    {
        bool flag=base.DoDamage(damageValue, contactPoint, damageType, hitDirection, attacker);
        wasTouched?.Invoke();
        return flag;
    }

    public override void RemoveThisObject()
    {
        spriteToDisable.SetActive(false);
        spriteToEnable.SetActive(true);

        isKickable = false;
        Collider coll = GetComponent<Collider>();
        if (coll && wasTouched == null)
        {
            coll.enabled = false;
        }
        else if (coll)
        {
            coll.isTrigger = true;
        }
        
    }

    void OnTriggerEnter(Collider other)
    {
        wasTouched?.Invoke();
    }

    public bool IsFrozen()
    {
        return false;
    }
    public bool IsMayoGlassCase()
    {
        return false;
    }
}
