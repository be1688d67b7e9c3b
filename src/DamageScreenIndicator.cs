/*
 * Rotates an on-screen arrow toward the source of damage relative to the player's facing, while
 * shrinking it and destroying it after 1.5 seconds. In attacker mode the direction is recomputed
 * from the attacker's position each frame, and the arrow goes away if the attacker dies. Otherwise
 * it keeps the fixed direction given to ShowDamageDirection.
 */
using UnityEngine;

public class DamageScreenIndicator : MonoBehaviour
{
    const float lifeTimeMax = 1.5f; 
    float lifetime = lifeTimeMax;
    float originalSize = 1;
    bool boot = false;
    float dmg = 1;
    bool attackerMode = false;
    internal CharacterZero attacker;
    float stsc = 1;
    Vector3 dir;

    void Start()
    {
    }

    void Update()
    {
        float nextscale =  transform.localScale.x;
         // The shrink rate is a quarter of the current scale per second, because SetAngle copies
         // the scale into stsc. At scale 1 the arrow shrinks 0.25 per second.
         nextscale -= Time.deltaTime * stsc * 0.25f;
        // The upper bound is the value itself, so this only stops the scale from going negative.
        nextscale = Mathf.Clamp(nextscale, 0, nextscale);
        transform.localScale = Vector3.one * nextscale;

        lifetime -= Time.deltaTime;
        if (lifetime < 0)
        {
            Destroy(this.gameObject);
            return;
        }
        if (!MainPlayer.instance)
        {
            return;
        }
        if (attackerMode)
        {
            if (attacker != null && attacker.IsAlive())
            {
                // The direction points from the attacker to the player and is flattened and
                // normalized below.
                dir = MainPlayer.instance.transform.position - attacker.transform.position;
            }
            else
            {
                Destroy(this.gameObject);
            }
        }
        Vector3 fwd = MainPlayer.instance.transform.forward;
        dir.y = 0;
        dir.Normalize();
        var localDirection = MainPlayer.instance.transform.InverseTransformPoint(dir);
        // With dir along the player's forward axis, dotX is -1 and dotY is 0, so ag is -90 and the
        // z rotation is -180. With dir opposite forward, ag is 90 and the z rotation is 0. A
        // negative dotY mirrors ag to 180 - 90*dotX.
        var dotX = -Vector3.Dot(fwd, dir);
        var dotY = Vector3.Dot(-MainPlayer.instance.transform.right, dir);
        float ag = 90f * dotX;
        if (dotY < 0)
        {
            ag = 90f * -dotX + 180;
        }
        SetAngle(ag, 0, 0);
    }

    private void Boot()
    {
        if (boot)
        {
            return;
        }
        boot = true;
        // The first scale is captured once. HasSameAttacker restores it, and only
        // ShowDamageAttacker calls Boot.
        originalSize = transform.localScale.x;
    }

    internal bool HasSameAttacker(CharacterZero attacker)
    {
        if (this.attacker == attacker)
        {
            // A repeat hit from the same attacker resets both the 1.5-second lifetime and the
            // scale, so the arrow stays alive and full size while the hits continue.
            lifetime = lifeTimeMax;
            transform.localScale = Vector3.one*originalSize;
            stsc = transform.localScale.x;
            return true;
        }
        return false;
    }

    internal void ShowDamageAttacker(float dmg, CharacterZero attacker)
    {
        Boot();
        attackerMode = true;
        this.attacker = attacker;
    }

    internal void ShowDamageDirection(float dmg, Vector3 dir)
    {

        this.dmg = dmg;
        this.dir = dir;
    }

    public void SetAngle(float angle, float axisX, float axisY)
    {
        stsc = transform.localScale.x;
        Vector3 newPos = transform.localPosition;
        // Update always passes 0 for axisX, which puts the local position at x 0 and y 0.
        newPos.x = 256 * axisX;
        newPos.y = 128 * axisX;

        transform.localPosition = newPos;
        transform.rotation = Quaternion.Euler(0, 0, angle - 90);
    }
}
