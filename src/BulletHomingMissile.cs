/*
 * A rigidbody bullet that flies straight for straightTravelDistance units, then steers each
 * physics step toward a target or a fixed point. The target defaults to the main player, and
 * SetFixedTargetPos sets the fixed point. With a character target, it first heads to a detour
 * point on the far side of itself from the target, then to the target's centre. Steering stops for
 * good once the missile is within focusDistance of its aim point.
 */
using UnityEngine;
using pelderen;

public class BulletHomingMissile : BulletRigidbody
{
    public CharacterBasic target;
    Vector3 targetPos;
    Vector3 lastPos;

    /// <summary>
    /// Reduced by distance flown each step; homing starts when it reaches zero.
    /// </summary>
    public float straightTravelDistance=16;
    public Vector2 randomStraightTravelDis = new Vector2(0, 0);

    Vector3 steerDirection;
    public float rotationSpeed=1000;

    float focusDistance = 5;
    bool isLookingAtPlayer = true;
    bool isLookingAtObject = true;

    public bool dontSkipCutscenePause;

    public override void AwakeBullet()
    {
        base.AwakeBullet();
        if (isLookingAtObject)
        {
            if (!target)
            {
                target = MainPlayer.instance;
            }
        }

        lastPos = transform.position;

        steerDirection = transform.forward;

        straightTravelDistance += Utils.Random(randomStraightTravelDis.x, randomStraightTravelDis.y);

    }
    /// <summary>
    /// A fixed target also skips the detour leg.
    /// </summary>
    public void SetFixedTargetPos(Vector3 targetPos)
    {
        this.targetPos = targetPos;
        isLookingAtPlayer = false;
    }
    Vector3 tempTar;
    float tempDis=0;
    public override void DumbFixUp()
    {
        float distanceMove = (lastPos - transform.position).magnitude; ;
        if (straightTravelDistance > 0)
        {
            straightTravelDistance -= distanceMove;

            if ((straightTravelDistance <= 0) && isLookingAtPlayer)
            {
                // ivt points from target to missile, so the detour lies further away at the
                // target's height; at 20 units, tempDis is 7 and the detour point is about 10
                // units beyond.
                Vector3 ivt = transform.position - target.GetCenterPos();
                float rdv = ivt.magnitude;
                tempDis = rdv * 0.35f;
                tempTar =transform.position + ivt * Utils.Random(0.45f, 0.55f);//random for effect
                tempTar.y = target.GetCenterPos().y;
            }
        }
        else
        {
            if (isLookingAtObject)
            {
                if (isLookingAtPlayer)
                {                    
                    if (tempDis>0)
                    {
                        tempDis -= distanceMove;
                        targetPos = tempTar;
                    }
                    else
                    {
                        targetPos = target.GetCenterPos();
                    }
                    
                }
                
                if (Vector3.Distance(transform.position, targetPos) < focusDistance)
                {
                    // Once this is cleared, the missile keeps its current heading.
                    isLookingAtObject = false;
                }
                else
                {
                    Vector3 vec = (targetPos - transform.position);

                    float localDeltaToGameTime = 1;

                    if (!isPlayer && (!dontSkipCutscenePause))
                    {
                        localDeltaToGameTime = MadMulletCopTM.instance.GetSurrealTimeScale();
                    }

                    float dot = Mathf.Clamp01(Vector3.Dot(vec.normalized, transform.forward));

                    dot = 1 - dot;

                    dot = dot * 1024 * 10;

                    steerDirection += (vec * Time.fixedDeltaTime * 0.5f * dot*dot*dot);
                    steerDirection.Normalize();

                    Debug.DrawLine(transform.position, targetPos);

                    // Turns forward toward the aim point by at most rotationSpeed·fixedDeltaTime
                    // radians per step, scaled by the surreal time scale for non-player bullets
                    // unless dontSkipCutscenePause.
                    Vector3 adjustDir = Vector3.RotateTowards(transform.forward, vec.normalized, rotationSpeed * Time.fixedDeltaTime * localDeltaToGameTime, 0);
                    transform.rotation = Quaternion.LookRotation(adjustDir);
                }                
            }            
        }       

        lastPos = transform.position;
    }

    public override void BulletUpdate()
    {
    }
}
