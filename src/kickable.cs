/*
 * Makes an object kickable: enabled instances register in a static list, and GetNearestKickable
 * searches it for the closest one in view. ReceiveKick forwards the kick to an assigned handler
 * delegate or, without one, throws the object's Rigidbody. After a handler runs or a body is
 * pushed it sets a 1.2 second timeout during which IsKickable returns false, and Update counts
 * that timeout down.
 */
using System.Collections.Generic;
using UnityEngine;
using pelderen;
using UnityEngine.Events;

public class Kickable : MonoBehaviour, IKickable
{
    /// <summary>
    /// Shared by all instances; OnEnable adds and OnDisable removes, so disabled objects drop out
    /// of the searches.
    /// </summary>
    public static List<IKickable> kickables = new List<IKickable>();

    public bool kickableByDashOnly = true;
    public bool showKickAnimation = true;
    public bool damageableByKick = true;

    public float kickForceRatio = 1f;
    /// <summary>
    /// Copied into the timeout on enable; the negative default leaves the object kickable at once,
    /// while a positive value delays it.
    /// </summary>
    public float onEnableTimeout = -0.1f;
    public WasKicked wasKickedCall;
    public bool kickPushesPlayerBack = false;
    internal bool isFrozen = false;
    public bool killsStunEnemy;
    public bool kickDamagesThisCharacter;
    public bool mayoDisFix;
    public UnityEvent onKick;

    private float kickTimeOut;

    /// <summary>
    /// The handler's return value is passed back from ReceiveKick; KickableDoor.WasKicked, for one,
    /// returns 1 when handled and -1 when refused.
    /// </summary>
    public delegate int WasKicked(float damageValue, Vector3 contactPoint, CharacterZero.DamageType damageType, Vector3 hitDirection);

    void OnEnable()
    {
        OnEnableObj(this);
        kickTimeOut = onEnableTimeout;
    }

    void OnDisable()
    {
        OnDisableObj(this);
    }

    public void OnEnableObj(IKickable kickObj)
    {
        // Adds this instance whatever object is passed.
        kickables.Add(this);
    }

    public void OnDisableObj(IKickable kickObj)
    {
        kickables.Remove(this);
    }

    public bool IsKickable(bool isPlayerStanding)
    {
        // Dash-only objects refuse kicks while the player stands.
        if (isPlayerStanding && kickableByDashOnly)
        {
            return false;
        }
        if (!gameObject.activeSelf) return false;
        return kickTimeOut <= 0f;
    }

    public Vector3 GetPosition()
    {
        return transform.position;
    }

    public bool ShowKickAnimation()
    {
        return showKickAnimation;
    }

    public int ReceiveKick(float damageValue, Vector3 contactPoint, CharacterZero.DamageType damageType, Vector3 hitDirection)
    {
        if (onKick != null)
        {
            onKick.Invoke();
        }
        int result = 0;
        if (wasKickedCall != null && damageableByKick)
        {
            // The timeout starts only when the handler ran; with damageableByKick false the push
            // branch below runs instead.
            result = wasKickedCall.Invoke(damageValue, contactPoint, damageType, hitDirection);
            if (kickPushesPlayerBack)
            {
                MainPlayer.instance.MadeUnsuccessfulKick();
            }
            kickTimeOut = 1.2f;
        }
        else
        {
            Debug.Log("Kick received on " + name);
            Rigidbody rb = GetComponent<Rigidbody>();
            if (rb)
            {
                Vector3 newVel = hitDirection;
                // Upward part is random between 1 and 2, then scaled: e.g. hit direction (1,0,0),
                // y 1.5 and ratio 1 give velocity (5, 7.5, 0).
                newVel.y = u.Range(1f, 2f);
                rb.velocity = (newVel * 5f * kickForceRatio);
                kickTimeOut = 1.2f;
            }
            if (kickPushesPlayerBack)
            {
                MainPlayer.instance.MadeUnsuccessfulKick();
            }
        }
        
        if (kickDamagesThisCharacter)
        {
            var characterKickedControler = GetComponent<CharacterZero>();
            if (characterKickedControler)
            {
                characterKickedControler.DoDamage(damageValue, contactPoint, damageType, hitDirection);
            }
        }

        // Stays 0 when no handler ran.
        return result;
    }

    void Update()
    {
        if (kickTimeOut > 0f) kickTimeOut -= Time.deltaTime;
    }

    public static IKickable GetNearestKickable(Vector3 pos, Vector3 lookDir, float maxLookRange, bool isPlayerStanding = false)
    {
        // Starts one unit past the range so an object right at the range still qualifies; each
        // closer in-view hit narrows it.
        float checkdist = maxLookRange + 1f;
        int index = -1;
        for (int i = 0, j = kickables.Count; i < j; i++)
        {
            if (kickables[i] != null && kickables[i].IsKickable(isPlayerStanding))
            {
                float dis = Vector3.Distance(pos, kickables[i].GetPosition());

                float maxlook = 0.75f;

                // For a glass case in range, the value passed to TargetIsOnView becomes distance
                // minus 1.15 instead of 0.75, e.g. 0.85 at 2 units.
                if (kickables[i].IsMayoGlassCase() && dis < checkdist)
				{
                    float dotProduct = Vector3.Dot((kickables[i].GetPosition() - PlayerCameraControl.instance.transform.position).normalized , PlayerCameraControl.instance.transform.forward);
                    maxlook = dis - 1.15f;
                }

                if (dis < checkdist && PlayerCameraControl.TargetIsOnView(kickables[i].GetPosition(), maxlook))
                {
                    checkdist = dis;
                    index = i;

                    float dotProduct = Vector3.Dot((kickables[i].GetPosition() - PlayerCameraControl.instance.transform.position).normalized, PlayerCameraControl.instance.transform.forward);
                }
            }
        }

        if (index >= 0)
        {
            return kickables[index];
        }
        else
        {
            return null;
        }

    }

    /// <summary>
    /// Variant with no view test: it checks IsKickable as if the player were standing and requires
    /// LazyDistanceCheck within maxLookRange before taking the nearest.
    /// </summary>
    public static IKickable GetNearestKickableStub(Vector3 pos, Vector3 lookDir, float maxLookRange)
    {
        float checkdist = maxLookRange + 1f;
        int index = -1;
        for (int i = 0, j = kickables.Count; i < j; i++)
        {
            if (kickables[i] != null && kickables[i].IsKickable(true) && Utils.LazyDistanceCheck(pos, kickables[i].GetPosition(), maxLookRange))
            {
                float dis = Vector3.Distance(pos, kickables[i].GetPosition());
                if (dis < checkdist)
                {
                    checkdist = dis;
                    index = i;

                }
            }
        }

        if (index >= 0)
        {
            return kickables[index];
        }
        else
        {
            return null;
        }

    }

    public bool IsFrozen()
    {
        return isFrozen;
    }

    public bool IsMayoGlassCase()
    {
        return mayoDisFix;
    }
}
