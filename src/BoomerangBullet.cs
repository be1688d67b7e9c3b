/*
 * A bullet that flies out and then returns to its owner. GetOwnerRef must run before updates,
 * because ownerTransform is read every frame once the bullet turns back. Running out of travel
 * distance or ricochets triggers OnBulletDestruction, which flips it to returning with huge
 * distance and piercing. A returning bullet faces the owner, moves by the base update and is
 * destroyed within 3.25. After 3 seconds of life it switches to direct homing.
 */
using UnityEngine;

public class BoomerangBullet : Bullet
{
    bool isGoingForward = true;
    internal Transform ownerTransform;
    bool noForgivenessMode;
    float noForgivTime;

    public override void BulletUpdate()
    {
        noForgivTime += Time.deltaTime;
        // The timer runs from the first update, whichever way the bullet is flying.
        if(!noForgivenessMode && noForgivTime > 3f) noForgivenessMode = true;

        if (!isGoingForward)
        {
            // These are reset every frame, so the base movement never uses up the returning
            // bullet's range or piercing.
            travelDistance = 666f;
            piercingLeft = 666;
            allPiercingLeft = 666;
            transform.LookAt(ownerTransform.position);
            if (Vector3.Distance(transform.position, ownerTransform.position) < 3.25f)
            {
                Destroy(gameObject);
                return;
            }
        }
        else if (travelDistance <= 0)
        {
            OnBulletDestruction();
        }

        if(!noForgivenessMode)
        {
            base.BulletUpdate();
            return;
        }

        // Past 3 seconds the base update is skipped and the bullet homes straight in at 150 units
        // per second.
        transform.LookAt(ownerTransform.position);
        Vector3 inlineMov1 = ownerTransform.position - transform.position;
        transform.position += transform.forward * Time.deltaTime * 150;
        Vector3 inlineMov2 = ownerTransform.position - transform.position;
        // A dot product of zero or less means the direction to the owner flipped this frame, so
        // the bullet overshot. At 60 fps each step is 2.5 units, which matches the distance check.
        if ((Vector3.Distance(transform.position, ownerTransform.position) < 2.5f) || Vector3.Dot(inlineMov1.normalized, inlineMov2.normalized) <= 0f)
        {
            Destroy(gameObject);
            return;
        }
    }

    public override void DecreaseNativeRicochets()
    {
        base.DecreaseNativeRicochets();
        // Once the outbound ricochet count drops to 1 or less, the bullet turns back.
        if(nativeRicochets <= 1 && isGoingForward) OnBulletDestruction();
    }


    internal void GetOwnerRef(Transform transform)
    {
        this.ownerTransform = transform;
        this.nativeRicochets = 3;
    }

    internal override void OnBulletDestruction()
    {
        // An early return once the bullet is already returning, so repeated calls change nothing.
        if (!isGoingForward) return;
        if (isGoingForward)
        {
            isGoingForward = false;
        }

        ZeroRicochets();
        travelDistance = 66666f;
        allPiercingLeft = 66666;
        piercingLeft = 666;

        nativeRicochets = -1;
    }

    /// <summary>
    /// Plays only a sword hit sound and does not call the base. Index 1 is for flesh, and 0 is for
    /// other materials or a null target.
    /// </summary>
    public override void HitATarget(CharacterZero attackable)
    {
        if(attackable)
        {
            if(attackable.materialType != CharacterZero.MaterialType.flesh)
            {
                PlayerSoundHelper.instance.PlaySwordHitAt(0, transform.position);
            }
            else
            {
                PlayerSoundHelper.instance.PlaySwordHitAt(1, transform.position);
            }
        }
        else
        {
            PlayerSoundHelper.instance.PlaySwordHitAt(0, transform.position);
        }
    }
}
