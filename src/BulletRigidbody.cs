/*
 * A bullet moved by a Rigidbody each physics step, by setting velocity (test1 0, only without
 * gravity) or by MovePosition (test1 1). After moving, it calls DumbFixUp as a hook for
 * subclasses. Collisions and trigger entries go through OnContactEnter, which for player bullets
 * can spawn an explosion and element pickups. It then damages a CharacterZero hit or destroys the
 * bullet against anything else. A hovlLaser, when present, is aimed once at the first raycast hit
 * within travelDistance and then released.
 */
using pelderen;
using UnityEngine;
using UnityEngine.Events;

public class BulletRigidbody : Bullet
{
    public bool avoidHitsOutsideLayermask;
    public int test1;
    public Rigidbody rigid;

    public UnityEvent hitSoundEvt;

    public ElementalDataPins[] elementsMade;

    /// <summary>
    /// Seconds until the hit sound may play again, limiting it to once per 0.2 s.
    /// </summary>
    float sndTmr = 0;

    public GameObject explosionAfterHit;
    public Collider[] collidersToIgnoreWeaponOwner;

    public bool destroyThisOnHit = true;

    public override void BulletUpdate()
    {
    }

    private void FixedUpdate()
    {
        sndTmr -= Time.fixedDeltaTime;
        if (hovlLaser)
        {
            RaycastHit hit;
            if (Physics.Raycast(transform.position, transform.forward, out hit, travelDistance, layerMask))
            {
                
                UpdateHovl(Vector3.zero, hit.point);
            }
            else
            {
                UpdateHovl(Vector3.zero, transform.position + transform.forward*travelDistance);
            }
            hovlLaser = null;
        }


        if (test1 == 0)
        {
            // speed·fixedDeltaTime·50 equals speed units per second at the default 50 Hz physics
            // rate.
            if (!rigid.useGravity)
                rigid.velocity = transform.forward * speed * Time.fixedDeltaTime *50;
        }
        else if (test1 == 1)
        {
            // Moves speed·fixedDeltaTime per step, so speed units per second.
            rigid.MovePosition(transform.position + transform.forward * speed*Time.fixedDeltaTime) ;
        }

        DumbFixUp();
    }
    public virtual void DumbFixUp()
    {
        
    }

    /// <summary>
    /// Stops the bullet's own collider from colliding with its owner's.
    /// </summary>
    internal override void SetBulletOwner(CharacterBasic charbasic)
    {
        base.SetBulletOwner(charbasic);
        Collider coll = GetComponent<Collider>();
        if (coll)
        {
            Collider charcoll = charbasic.GetCollider();
            Physics.IgnoreCollision(coll, charcoll);
        }
    }

    public override void AwakeBullet()
    {
        base.AwakeBullet();

        if (rigid == null)
        {
            rigid = GetComponent<Rigidbody>();
        }        
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (!LayerData.IsOnLayermask(layerMask,collision.gameObject.layer)){
            if (avoidHitsOutsideLayermask)
                return;
        }
        // The first contact point and relative speed become the hit point and strength.
        OnContactEnter(collision.collider, collision.contacts[0].point, collision.relativeVelocity.magnitude);
    }

    private void OnTriggerEnter(Collider other)
    {
        // Triggers use the other object's position and a fixed strength of 2, so they always pass
        // the strength check.
        OnContactEnter(other, other.transform.position, 2);
    }


    void OnContactEnter(Collider collider, Vector3 hitPoint, float strength)
    {
        if (isPlayer && collider.gameObject == MainPlayer.instance.gameObject)
        {

            return;
        }

        if (isPlayer && collider.gameObject != MainPlayer.instance.gameObject)
        {
            if (explosionAfterHit){
                Instantiate(explosionAfterHit, transform.position, transform.rotation, transform.parent);
            }
            // An explosion or element list pools or deactivates the bullet here, yet the damage
            // logic below still runs.
            if (explosionAfterHit || elementsMade.Length>0)
            {
                if (poolUse) poolComponent.ReturnToPool();
                else gameObject.SetActive(false);
            }
            HitSomething();                
        }

        // Contacts with strength under 1 stop here, after the player-bullet effects.
        if (strength < 1)
        {
            return;
        }

        CharacterZero k = collider.GetComponent<CharacterZero>();
        if (sndTmr <= 0)
        {
            sndTmr = 0.2f;
            hitSoundEvt.Invoke();
        }
        




        // Non-player bullets can't damage characters flagged as damageable by the player only.
        if (k && !isPlayer && k.isDamageableByPlayerOnly)
        {
            return;
        }


        if (!k)
        {
            if (destroyThisOnHit)
            {
                DestroyBullet();
            }
            return;
        }

        k.DoDamage(damage, hitPoint, damageType, transform.forward);

        if (usesSisterBullets)
        {
            // Hitting the main player zeroes damage on all sister bullets, so the rest of the
            // spread does no damage.
            if (k.isMainPlayer)
                foreach (Bullet b in sisterBullets)
                {
                    if (b) b.damage = 0;
                }
        }

        DestroyBullet();
    }


    void HitSomething()
    {
        foreach (ElementalDataPins eAtt in elementsMade)
        {
            for (int i = 0; i < eAtt.quantityToSpawn; i++)
            {
                Vector3 p = transform.position + u.RandomVec3(-0.25f);
                Vector3 diffVec = p- transform.position;
                GameObject particle = PoolManager.CreateElementalAt(p, eAtt.element);
                // Each pickup is pushed outward from the bullet at a random speed between 2.3 and
                // 5.9.
                particle.GetComponent<PoolElementHelper>().SetVelocity((diffVec.normalized) * Utils.Random(2.3f,5.9f));
            }
        }

        AudioManager.instance.PlayDestroySound(elementsMade, transform.position);
    }

    public override void IgnoreCollidersFrom(CharacterBasic owner)
    {
        if (owner)
        {
            // Uses the listed colliders when any are set, skipping nulls; otherwise uses this
            // object's own collider.
            if (collidersToIgnoreWeaponOwner.Length > 0)
            {
                foreach (Collider c in collidersToIgnoreWeaponOwner)
                {
                    if (!c) continue;
                    Physics.IgnoreCollision(c, owner.GetCollider());
                }
            }
            else
            {
                Physics.IgnoreCollision(GetComponent<Collider>(), owner.GetCollider());
            }
        }
    }
}
