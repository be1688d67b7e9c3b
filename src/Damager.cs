/*
 * Applies a projectile's hit to every CharacterZero on the struck object, from either a raycast
 * hit or a collider contact. Both OnAttacked overloads follow the same path: spawn the on-hit
 * effects, roll the player's explosive-bullet chance once, then for each character skip it,
 * ricochet, or call DoDamage. Afterwards HitATarget and the hit sounds report the result.
 * Subclasses change behavior through the virtual hooks. SpawnDecalData decides whether, and with
 * which pooled object, a decal is placed at a raycast hit.
 */
using UnityEngine;

public class Damager : MonoBehaviour
{
    public float damage = 1f;
    public bool drawBlood = true;
    private CharacterZero owner;
    public bool isPlayer;
    internal CharacterBasic bulletOwner;

    public CharacterZero.DamageType damageType;
    public bool isExplosiveByDefault;

    public GameObject instantiateOnHit;
    public bool useHandgunHeavyPush;
    public float fireAmmount;

    public SpawnDecalData[] spawnDecals;
    public bool skipIfDashing;
    internal float originalDamage = 1f;
    public bool enemyExplodeAfterBgHit;
    private bool initialized;

    void Awake()
    {
        // The subclass hook runs on every Awake. The original damage is captured only once, while
        // the initialized flag is still false.
        AwakeBullet();
        if (initialized)
        {
            return;
        }

        initialized = true;
        this.originalDamage = this.damage;
    }

    public virtual void AwakeBullet()
    {
    }

    internal void OnAttacked(RaycastHit hit, Vector3 direction)
    {
        var p = hit.point;
        // The explosive chance is rolled once per hit, and only for player bullets. All characters
        // on the struck object share the result.
        var doExplosion = this.isPlayer && PlayerDataHelper.instance.GetExplosiveBulletChance();

        if (instantiateOnHit)
        {
            var bulletShock = Instantiate(instantiateOnHit, p, Quaternion.identity, transform.parent);
        }

        if (doExplosion)
        {
            var e = Resources.Load("effects/explosive bullet explosion") as GameObject;
            var bulletShock = Instantiate(e, p, Quaternion.identity, transform.parent);
        }

        GameObject target = hit.collider.gameObject;
        if (hit.collider.attachedRigidbody)
        {
            // When the collider belongs to a rigidbody, the rigidbody's object counts as the
            // target for blood.
            target = hit.collider.attachedRigidbody.gameObject;
        }

        if (drawBlood)
        {
            this.ShowBloodOn(hit, direction, target);
        }

        // This may permanently switch the damageType field to StandardNoHeadshot for this Damager.
        // It runs before hitDamageType is read, so the current hit already uses the new type.
        DoHeadshotNoEffectThing(hit.point);
        var hitDamageType = damageType;

        int hitCount = 0;
        var listOfCharacters = hit.transform.GetComponents<CharacterZero>();
        foreach (var attackable in listOfCharacters)
        {
            if (!isPlayer && attackable.isDamageableByPlayerOnly)//skip damages from enemies
            {
                continue;
            }
            if (skipIfDashing && attackable.isMainPlayer && MainPlayer.instance.IsOnDash())
            {
                continue;
            }

            // A ricochet-capable character takes no damage. The bullet is turned back along its
            // path and the loop moves on to the next character.
            if (attackable.IsRicochetAble())
            {
                MakeRicochet(-transform.forward, true);
                continue;

            }

            var damageVal = this.damage;
            if (doExplosion)
            {
                // Explosive hits multiply damage by 10, or by only 2 for bonus-resistant
                // characters; for example, 3 damage becomes 30 or 6.
                if (attackable.isDamageBonusResistant)
                {
                    damageVal = this.damage * 2f;
                }
                else
                {
                    damageVal = this.damage * 10f;
                }
            }

            float forceMod = 1f;
            if (useHandgunHeavyPush)
            {
                Debug.Log("HeavyPush??? " + gameObject);
                // The force direction passed to DoDamage is the bullet's forward scaled by 32
                // instead of 1.
                forceMod = 32f;
            }

            var didIt = attackable.DoDamage(damageVal, p, hitDamageType, transform.forward * forceMod, this.bulletOwner);

            // From here on the type is Explosion for later targets of this hit.
            if (isPlayer)
            {
                if (doExplosion)
                {
                    hitDamageType = CharacterZero.DamageType.Explosion;
                }
            }

            if (didIt)
            {
                this.HitATarget(attackable);
                hitCount++;
                AudioManager.instance.BulletHitATarget(p, attackable);
            }
        }


        // When no character accepted damage, HitATarget(null) and the object-hit sound report a
        // surface hit instead.
        if (hitCount == 0)
        {
            HitATarget(null);
            AudioManager.instance.BulletHitAnObject(p, hit.transform);
        }
    }

    private void DoHeadshotNoEffectThing(Vector3 point)
    {
        // Freeze damage keeps its type even when the headshot is cancelled.
        if (CancelHeadshotCondition(point) &&
            damageType != CharacterZero.DamageType.Freeze)
        {
            damageType = CharacterZero.DamageType.StandardNoHeadshot;
        }
    }

    internal virtual bool CancelHeadshotCondition(Vector3 hitpos)
    {
        return false;
    }

    public virtual void RicochetHappened(Vector3 forward, Vector3 reflect)
    {

    }

    internal void MakeRicochet(Vector3 normal, bool madeOnChar)
    {
        // Reflect(v, n) = v − 2(v·n)n. With n = −forward, as both OnAttacked calls pass, a unit
        // forward becomes its exact reverse before the random offset.
        var dir = Vector3.Reflect(transform.forward, normal);
        dir += pelderen.Utils.RandomVec3(-.125f);
        // The bullet turns toward a point 3 units along the new direction, so its forward matches
        // the bounce.
        var lookPost = transform.position + dir * 3;
        // Subclasses receive the old forward here, because the bullet has not been turned yet.
        this.RicochetHappened(transform.forward, dir);
        transform.LookAt(lookPost);
        // The small 0.05 step along the new direction moves the bullet off the surface it bounced
        // from.
        this.transform.position = transform.position + dir.normalized * 0.05f;
        RicochetEffect(madeOnChar);
    }

    public virtual void RicochetEffect(bool hitMadeOnRicochetChar)
    {
        AudioManager.instance.PlayBulletRicochet(this);
        if (hitMadeOnRicochetChar)
        {
            AudioManager.instance.PlayBulletRicochetOnCharacter(this);
        }
        PoolManager.ShowRicochetEffect(transform.position, transform.forward, 1f);
    }

    internal void OnAttacked(Collider hitCollider, Vector3 direction)
    {
        // Without a raycast there is no contact point, so the bullet's own position stands in for
        // the hit point everywhere below.
        var p = transform.position;
        var doExplosion = this.isPlayer && PlayerDataHelper.instance.GetExplosiveBulletChance();

        if (instantiateOnHit)
        {
            var bulletShock = Instantiate(instantiateOnHit, p, Quaternion.identity, transform.parent);
        }

        if (doExplosion)
        {
            var e = Resources.Load("effects/explosive bullet explosion") as GameObject;
            var bulletShock = Instantiate(e, p, Quaternion.identity, transform.parent);
        }

        GameObject target = hitCollider.gameObject;
        if (hitCollider.attachedRigidbody)
        {
            target = hitCollider.attachedRigidbody.gameObject;
        }

        // The headshot check uses the target's position rather than the contact point.
        DoHeadshotNoEffectThing(target.transform.position);
        var hitDamageType = damageType;

        int hitCount = 0;
        var listOfCharacters = target.GetComponents<CharacterZero>();
        foreach (var attackable in listOfCharacters)
        {
            if (!isPlayer && attackable.isDamageableByPlayerOnly)//skip damages from enemies
            {
                continue;
            }

            if (skipIfDashing && attackable.isMainPlayer && MainPlayer.instance.IsOnDash())
            {
                continue;
            }

            if (attackable.IsRicochetAble())
            {
                MakeRicochet(-transform.forward, true);
                continue;

            }

            var damageVal = this.damage;
            if (doExplosion)
            {
                bool weak = attackable.isDamageBonusResistant;
                if (weak)
                {
                    damageVal = this.damage * 2f;
                }
                else
                {
                    damageVal = this.damage * 10f;
                }
            }

            float forceMod = 1f;
            if (useHandgunHeavyPush)
            {
                Debug.Log("HeavyPush??? " + gameObject);
                forceMod = 32f;
            }

            var didIt = attackable.DoDamage(damageVal, p, hitDamageType, transform.forward * forceMod, this.bulletOwner);
            // Unlike the raycast overload, this runs for every character reached here, even when
            // DoDamage reports no damage.
            PostAttackEffectAt(attackable);

            if (isPlayer)
            {
                if (doExplosion)
                {
                    hitDamageType = CharacterZero.DamageType.Explosion;
                }
            }
            if (didIt)
            {
                this.HitATarget(attackable);
                hitCount++;
                AudioManager.instance.BulletHitATarget(p, attackable);
            }
        }

        if (hitCount == 0)
        {
            HitATarget(null);
            AudioManager.instance.BulletHitAnObject(p, hitCollider.transform);
        }
    }

    public virtual void PostAttackEffectAt(CharacterZero attackable)
    {
        if (enemyExplodeAfterBgHit)
        {
            attackable.AddExplodeOnBgHitProperty();
        }
    }

    private void ShowBloodOn(RaycastHit hit, Vector3 direction, GameObject target)
    {
        if (target.tag != "flesh") return;
        // Blood only shows on objects tagged "flesh" and only when this blood mode is turned on.
        if (!GameDataHelper.i.useKriptoFXBlood) return;
        // The yaw comes from the surface normal's horizontal direction. For example, a normal of
        // (0,0,1) gives 0 + 180 = 180 degrees, and the blood is rotated to 270.
        float angle = (Mathf.Atan2(hit.normal.x, hit.normal.z) * 180 / Mathf.PI) + 180;

        var instance =
            PoolManager.instance.GetKriptoPooledBlood(hit.point,
                Quaternion.Euler(0f, angle + 90, 0f));
    }

    public virtual void HitATarget(CharacterZero attackable)
    {

    }
}

[System.Serializable]
public class SpawnDecalData
{
    [SerializeField]
    private Transform decalPrefab;

    [SerializeField]
    private PanPoolable decalPrefabPoolver;

    [SerializeField]
    private string hitTag = "Enemy";

    [SerializeField]
    private bool sameAsTag = true;

    public LayerMask layersToAvoid;

    [SerializeField]
    private Vector2 zFightRandom = new Vector2(.0001f, .0003f);

    public static bool LayermaskContains(LayerMask mask, int layer)
    {
        // OR-ing the layer's bit into the mask leaves the mask unchanged only if that bit was
        // already set. For example, layer 8 adds 256, so the check is true only when the mask
        // already contains 256.
        return mask == (mask | (1 << layer));
    }

    public void OnSpawned(RaycastHit hit, Vector3 dir, Transform bulletTransform)
    {
        var hasPoolver = decalPrefabPoolver != null;
        // With sameAsTag true, decals appear only on objects carrying hitTag. With false, they
        // appear only on objects without it.
        if (hit.transform.CompareTag(hitTag) != sameAsTag)
        {
            return;
        }

        if (LayermaskContains(layersToAvoid.value, hit.transform.gameObject.layer))
        {
            return;
        }

        Quaternion quaternion = Quaternion.FromToRotation(Vector3.forward, hit.normal);
        Transform t;
        // The source is chosen in order: the PanPool prefab if one is set, then the invisible
        // blood drops if decalPrefab is empty, and otherwise a pooled instance of decalPrefab.
        if (hasPoolver)
        {
            t = PanPoolManager.GetObj(decalPrefabPoolver).transform;
        }
        else if (!decalPrefab)
        {
            t = PoolManager.instance.GetInvisibleBloodDrops();
        }
        else
        {
            t = PoolManager.instance.GetInstance(decalPrefab);
        }

        // dir is turned from the bullet's local space into world space, and its length is set to a
        // random value between 0.0001 and 0.0003 by default. This pushes the decal slightly off
        // the hit surface.
        var bulletDir = bulletTransform.TransformDirection(dir) * UnityEngine.Random.Range(zFightRandom.x, zFightRandom.y);
        t.position = hit.point + bulletDir;
        t.rotation = quaternion;
        t.gameObject.SetActive(true);
        // The decal is detached from any parent so it stays in world space on its own.
        t.transform.parent = null;
    }

    public void OnSpawned(Transform victim, Vector3 hitpoint, Vector3 dir)
    {

    }
}
