/*
 * Moves a pooled projectile each frame by casting along the segment it covers; on each hit it
 * ricochets, passes through, or stops, deals damage and destroys itself. AwakeBullet stores the
 * configured damage, speed, range, and ricochet and piercing budgets. OnEnableBullet restores them
 * on every activation, then applies demo, enemy-speed and player ricochet or piercing bonuses, so
 * AwakeBullet has to have run for the restore to hold configured values. BulletUpdate may run
 * several casts in one frame, each spending part of the step. DestroyBullet returns the object to
 * its PanPoolable pool or deactivates it, then raises onThisCollision.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using _000_Game;
using Steamworks;
using System;
using System.Runtime.CompilerServices;

public class Bullet : Damager
{
    [SerializeField]
    internal LayerMask layerMask;
    /// <summary>
    /// _arrColliders and _arrSpawnables are filled from this object's own components in AwakeBullet
    /// only when left empty, and are used only while the matching usesOld flag is set.
    /// </summary>
    public IAttackable[] _arrColliders;
    public ISpawnable[] _arrSpawnables;
    private Transform _transform;
    private Vector3 _prevPos;

    Vector3 realPos;
    Vector3 realDirection;

    private bool _isActive;
    private Coroutine _coroutine;

    public float speed = 100f;
    public float travelDistance = 64f;
    float speedOriginal;
    float originalTravelDistance;

    public bool isLeadType = true;
    public bool slowdownOnRicochet = true;

    public bool isMelee;

    /// <summary>
    /// Ricochet budget spent before nativeRicochets on surfaces whose RicocheteableObject agrees;
    /// reset to 3 on every enable.
    /// </summary>
    private int ricochetsLeft = 3;
    public float minHeadshotDistance = -1f;


    public int piercingLeft;
    public int allPiercingLeft;
    /// <summary>
    /// Colliders already hit during this flight; piercingHitCollidersIndex is the last filled slot,
    /// so -1 means none yet.
    /// </summary>
    Collider[] piercingHitColliders = new Collider[32];
    int piercingHitCollidersIndex = -1;


    Vector3 direction;
    public int nativeRicochets;
    public ParticleSystem[] releaseOnDestroy;

    public bool usesGravity;
    float gravityVal;

    public bool usesOldDamagemethod = true;
    public bool usesOldSpawnmethod = true;

    [SerializeField]
    internal UnityEvent onThisCollision;
    public Hovl_LaserZ hovlLaser;
    public bool showBulletFromBarrel;
    bool instantshot;
    public GameObject instantiateOnDestroy;

    internal PanPoolable poolComponent;
    internal bool poolUse;

    public bool damageNerforDemo;

    float damageOriginal;
    int nativeRicochetsOriginal;
    int piercingLeftOriginal;
    int allPiercingLeftOriginal;

    float startingSpeed;
    CharacterZero.DamageType damageTypeOriginal;

    private void OnEnable()
    {
        OnEnableBullet();
    }

    bool firstHovlUpdate = true;

    void StopRaycasting()
    {
        if (this._coroutine != null)
            StopCoroutine(this._coroutine);
    }

    /// <summary>
    /// Caches the configured values that OnEnableBullet copies back on each reuse. A Hovl laser
    /// makes the shot instant, so it covers its whole travel distance in one frame.
    /// </summary>
    public override void AwakeBullet()
    {
        base.AwakeBullet();
        damageOriginal = damage;
        damageTypeOriginal = damageType;
        originalTravelDistance = travelDistance;
        nativeRicochetsOriginal = nativeRicochets;
        piercingLeftOriginal = piercingLeft;
        allPiercingLeftOriginal = allPiercingLeft;

        if (hovlLaser)
        {
            instantshot = true;
        }

        speedOriginal = speed;
        poolComponent = GetComponent<PanPoolable>();
        poolUse = poolComponent != null;
        if (usesOldDamagemethod)
        {
            if (_arrColliders == null || _arrColliders.Length == 0)
            {
                _arrColliders = GetComponents<IAttackable>();
            }
        }
        if (usesOldSpawnmethod)
        {
            if (_arrSpawnables == null || _arrSpawnables.Length == 0)
            {
                _arrSpawnables = GetComponents<ISpawnable>();
            }
        }
    }

    internal List<Bullet> sisterBullets;
    internal bool usesSisterBullets;
    internal bool bulletDestroyiedFlag;
    bool hitMadeOnCharacter;
    bool piercingOnCharacter;
    Vector3 startinitpos;

    public void EnableSisterBullets(List<Bullet> bullets)
    {
        usesSisterBullets = true;
        sisterBullets = bullets;

    }

    internal virtual void OnEnableBullet()
    {
        this._transform = transform;
        startinitpos = _transform.position;
        travelDistance = originalTravelDistance;
        this._prevPos = this._transform.position;

        startingSpeed = speed = speedOriginal;
        damage = damageOriginal;
        damageType = damageTypeOriginal;
        nativeRicochets = nativeRicochetsOriginal;
        piercingLeft = piercingLeftOriginal;
        allPiercingLeft = allPiercingLeftOriginal;
        gravityVal = 0f;

        // The hit list is rebuilt on each activation, so colliders hit in a previous flight of a
        // pooled bullet do not count as already hit.
        piercingHitColliders = new Collider[32];
        piercingHitCollidersIndex = -1;

        // With the demo debuff on, damage is 70% of the stored value, so 10 becomes 7.
        if (damageNerforDemo)
        {
            if (GameDataHelper.i.damageDebuffForDemo)
            {
                damage = damageOriginal * 0.7f;
            }

        }
        // Enemy bullets scale their speed, and startingSpeed follows, so a later ricochet slowdown
        // is measured from the scaled speed.
        if (isPlayer == false)
        {
            speed *= PlayerDataHelper.GetEnemyBulletSpeedRatio();
            startingSpeed = speed;
        }
        else
        {
            if (PlayerDataHelper.GetBulletsRicochetChance())
                nativeRicochets += 1;
        }


        // Casts widen into sphere casts only when the radius is above 0.05.
        useWiderRaycast = raycastWide > 0.05f;

        if (isPlayer && PlayerDataHelper.instance.GetPiercingChance())
        {
            piercingLeft += 1;

        }

        if (ricochetObj)
        {
            ricochetObj.SetActive(false);
        }

        // Trail particles detached by the previous destruction are reparented to the bullet and
        // restarted.
        for (int i = 0; i < releaseOnDestroy.Length; i++)
        {
            if (releaseOnDestroy[i])
            {
                releaseOnDestroy[i].gameObject.SetActive(false);
                releaseOnDestroy[i].transform.parent = transform;
                releaseOnDestroy[i].gameObject.SetActive(true);
                releaseOnDestroy[i].Play();
            }
        }

        bulletDestroyiedFlag = false;
        hitMadeOnCharacter = false;
        piercingOnCharacter = false;

        ricochetsLeft = 3;
    }

    /// <summary>
    /// Particles in releaseOnDestroy move to the bullet's parent and stop instead of vanishing with
    /// the bullet; without pooling they are destroyed after 4 seconds.
    /// </summary>
    internal virtual void OnBulletDestruction()
    {
        if (instantiateOnDestroy)
        {
            Instantiate(instantiateOnDestroy, transform.position - transform.forward * 0.5f, transform.rotation, transform.parent);
        }

        bulletDestroyiedFlag = true;

        for (int i = 0; i < releaseOnDestroy.Length; i++)
        {
            if (releaseOnDestroy[i])
            {
                releaseOnDestroy[i].transform.parent = transform.parent;
                releaseOnDestroy[i].Stop();
                if (!poolUse)
                    Destroy(releaseOnDestroy[i].gameObject, 4);
            }
        }

        if (poolUse)
        {
            poolComponent.ReturnToPool();
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    private void OnDisable()
    {
        this._isActive = false;
        this.StopRaycasting();
    }

    /// <summary>
    /// Multiplies both the DamageDealer component and this bullet's damage, by 2 by default.
    /// OnEnableBullet resets this bullet's damage from damageOriginal, so that part lasts one
    /// flight.
    /// </summary>
    internal void SetDoubleDamage(float value = 2)
    {
        DamageDealer d = GetComponent<DamageDealer>();
        if (d)
        {
            d.damage = d.damage * value;
        }
        damage *= value;
    }

    /// <summary>
    /// A negative minHeadshotDistance never cancels. Otherwise a hit farther than that from the
    /// spawn position cancels the headshot: with a limit of 10, a hit 12 away returns true.
    /// </summary>
    internal override bool CancelHeadshotCondition(Vector3 hitpos)
    {
        if (minHeadshotDistance < 0)
        {
            return false;
        }
        return Vector3.Distance(hitpos, startinitpos) > minHeadshotDistance;
    }



    void Update()
    {
        BulletUpdate();
    }

    int numUpdates;
    float totalTravel;
    const float bulletBacktrackOffset = 0.25f;

    bool useWiderRaycast;
    public float raycastWide;

    public virtual void BulletUpdate()
    {


        numUpdates++;
        _isActive = true;

        this._prevPos = this._transform.position;

        float step = speed * Time.deltaTime;

        // Enemy bullets also follow the surreal time scale.
        if (!isPlayer)
        {
            step = step * MadMulletCopTM.instance.GetSurrealTimeScale();
        }

        // The frame's travel is capped by the remaining travelDistance; an instant shot takes all
        // of it at once, so a 64-unit range is crossed in one frame.
        if (step > travelDistance)
        {
            step = travelDistance;
        }
        else if (instantshot)
        {
            step = travelDistance;
        }
        travelDistance -= step;
        totalTravel += step;

        if (step <= 0) return;

        Vector3 direction = base.transform.forward;

        if (usesGravity)
        {
            // gravityVal grows by 6 per second and bends the heading down by gravityVal times the
            // frame time before normalizing. After half a second at 0.016 s per frame, that is
            // about 3 * 0.016 = 0.048 downward.
            gravityVal += Time.deltaTime * 6;

            direction += Vector3.down * gravityVal * Time.deltaTime;
        }

        direction.Normalize();
        Vector3 prevPos = _transform.position;

        Vector3 realDirection = direction * step;

        Vector3 realPos = _transform.position + realDirection;

        // After the first frame, once the bullet has gone more than 0.25, the cast starts 0.25
        // behind the current position and the step grows to match, so a surface the bullet just
        // reached last frame is still tested. realPos was computed before this shift and stays the
        // cast's end.
        if (numUpdates > 1 && totalTravel > bulletBacktrackOffset)
        {
            prevPos = prevPos - direction * bulletBacktrackOffset;
            step += bulletBacktrackOffset;
        }

        Vector3 position = prevPos + realDirection;
        _transform.position = position;

        // Each pass casts from prevPos to realPos and subtracts the hit distance from step.
        // Branches that let the bullet continue re-aim from the new position along
        // transform.forward, which MakeRicochet may have turned, and cast the rest of the step.
        while (step > 0)
        {
            piercingOnCharacter = false;


            Ray ray = new Ray(prevPos, direction);
            RaycastHit hit;

            bool physicsRaycast = false;


            if (isPlayer)
            {
                // Player bullets replace the serialized mask with the shared player bullet layer
                // on every pass.
                layerMask = LayerData.instance.playerBulletLayer;
            }

            if (useWiderRaycast)
            {
                RaycastHit widehit;
                // The linecast shortens the sphere cast to the first solid hit, so the wide sphere
                // cannot report something behind it; player sphere casts use the separate hitable
                // layer. When the sphere misses but the line hit, the line hit is used.
                bool widephysicsRaycast = Physics.Linecast(prevPos, realPos, out widehit, layerMask);

                if (widephysicsRaycast)
                {
                    step = widehit.distance;
                }

                if (isPlayer)
                {
                    physicsRaycast = Physics.SphereCast(ray, raycastWide, out hit, step, LayerData.instance.playerHitableLayer);
                }
                else
                    physicsRaycast = Physics.SphereCast(ray, raycastWide, out hit, step, layerMask);

                if (physicsRaycast == false && widephysicsRaycast == true)
                {
                    physicsRaycast = true;
                    hit = widehit;
                }

            }
            else
            {

                physicsRaycast = Physics.Linecast(prevPos, realPos, out hit, layerMask);
            }


            Debug.DrawLine(prevPos, realPos, Color.gray, 3);


            // No hit: the bullet lands on the cast end and the loop ends.
            if (!physicsRaycast)
            {
                _transform.position = realPos;
                UpdateHovl(_prevPos, realPos);
                step = step - step;

            }
            else
            {

                Debug.DrawLine(transform.position, hit.point, Color.green, 1);
                UpdateHovl(_prevPos, hit.point);



                step = step - hit.distance;

                bool colliderFail = false;

                // Lead bullets with any ricochet budget bounce off a RicocheteableObject that
                // agrees, spending ricochetsLeft first and nativeRicochets after; a surface that
                // declines falls through to the normal hit handling below.
                if (isLeadType)
                if (nativeRicochets > 0 || ricochetsLeft > 0)
                {
                    var _ricoable = hit.collider.gameObject.GetComponent<RicocheteableObject>();
                        bool willRicochet = _ricoable && _ricoable.IsRicochet();
                    if (willRicochet)
                    {
                        if (ricochetsLeft > 0)
                            {
                                ricochetsLeft--;

                            }
                            else
                                DecreaseNativeRicochets();
                            colliderFail = true;
                    }


                        if (colliderFail)
                    {
                        _transform.position = hit.point;
                        MakeRicochet(hit.normal, willRicochet);

                        
                        if (step > 0)
                        {
                            prevPos = transform.position;
                            direction = transform.forward;
                            realPos = prevPos + direction * step;
                            continue;
                        }
                        else
                        {
                            return;
                        }
                    }
                }

                // A collider already in the hit list is not damaged again. The bullet is pushed
                // past it (0.2 beyond the hit point, or for wide casts 0.25 past the hit measured
                // from the cast start) and keeps going with the remaining step.
                bool hitsSameCollider = false;

                for (int i = 0; i <= piercingHitCollidersIndex; i++)
                {
                    if (hit.collider == piercingHitColliders[i])
                    {
                        hitsSameCollider = true;
                    }
                }




                if (!hitsSameCollider)
                {
                    piercingHitCollidersIndex++;
                    piercingHitColliders[piercingHitCollidersIndex] = hit.collider;
                }
                else
                {
                    if (useWiderRaycast)
                    {

                        _transform.position = prevPos + direction * (hit.distance + bulletBacktrackOffset);
                    }
                    else
                        _transform.position = hit.point + direction.normalized * 0.2f;

                    if (step > 0)
                    {
                        prevPos = _transform.position;
                        direction = transform.forward;
                        realPos = prevPos + direction * step;

                        continue;
                    }
                    else
                    {
                        prevPos = _transform.position;

                        return;
                    }
                }

                
                
                // Damage goes either through each IAttackable on this object or through the base
                // OnAttacked; spawnables and decals then react to the same hit.
                if (usesOldDamagemethod)
                {
                    for (int j = 0; j < _arrColliders.Length; j++)
                    {
                        _arrColliders?[j].OnAttacked(gameObject, hit, ray.direction, this);
                    }
                }
                else
                {
                    OnAttacked(hit, ray.direction);
                }

                if (usesOldSpawnmethod)
                {
                    for (int k = 0; k < _arrSpawnables.Length; k++)
                    {
                        _arrSpawnables?[k].OnSpawned(hit, ray.direction);
                    }
                }

                for (int i = 0; i < spawnDecals.Length; i++)
                {
                    spawnDecals[i].OnSpawned(hit, ray.direction, transform);
                }

                // hitMadeOnCharacter and piercingOnCharacter are set by HitATarget. A target whose
                // BulletPasses is true is crossed for free; otherwise one piercingLeft is spent.
                // With piercingLeft 1, the bullet goes through the first character and stops in
                // the second. Each pass moves 0.1 beyond the hit point.
                if (hitMadeOnCharacter)
                {
                    if (piercingOnCharacter || piercingLeft > 0)
                    {
                        if (!piercingOnCharacter)
                            piercingLeft--;
                        _transform.position = hit.point + direction.normalized * 0.1f;


                        if (step > 0)
                        {
                            prevPos = _transform.position;
                            direction = transform.forward;
                            realPos = prevPos + direction * step;

                            continue;
                        }
                        else
                        {
                            return;
                        }

                    }
                    else
                        _transform.position = hit.point; //if hit, bullet should stop there!

                }
                else
                {

                    // Non-character hits: allPiercingLeft lets a lead bullet cross any surface.
                    // Otherwise a lead bullet may ricochet when the player roll succeeds or native
                    // ricochets remain. Anything else stops at the hit point and shows its hit
                    // effects.
                    if (isLeadType && allPiercingLeft > 0)
                    {
                        allPiercingLeft--;
                        _transform.position = hit.point + direction.normalized * 0.1f;


                        if (step > 0)
                        {
                            prevPos = _transform.position;
                            direction = transform.forward;
                            realPos = prevPos + direction * step;
                            Debug.DrawLine(prevPos + Vector3.up, prevPos + Vector3.up + direction, Color.red, 3);

                            continue;
                        }
                        else
                        {
                            return;
                        }

                    }
                    else if (isLeadType)
                    {
                        if ((isPlayer && PlayerDataHelper.instance.GetRicochetChance()) || nativeRicochets > 0)
                        {
                            if (nativeRicochets > 0)
                            {
                                DecreaseNativeRicochets();
                            }
                            else
                                nativeRicochets--;


                            _transform.position = hit.point;
                            MakeRicochet(hit.normal, false);
                            

                            if (step > 0)
                            {
                                prevPos = transform.position;
                                direction = transform.forward;
                                realPos = prevPos + direction * step;

                                continue;
                            }
                            else
                            {
                                return;

                            }
                        }
                    }

                    _transform.position = hit.point;
                    ShowHitEffects(hit);

                }

                DestroyBullet();
                return;
            }

        }

        // A bullet that used up its range without stopping in a hit is destroyed here.
        if (travelDistance <= 0)
        {
            DestroyBullet();
        }
    }

    /// <summary>
    /// Switches to freeze damage with a floor of 6: damage 4 becomes 6, damage 9 stays 9.
    /// </summary>
    internal void SetFrostShot()
    {
        damageType = CharacterZero.DamageType.Freeze;
        if (damage < 6)
        {
            damage = 6;
        }
    }

    public virtual void DecreaseNativeRicochets()
    {
        nativeRicochets--;
    }

    public override void RicochetEffect(bool hitMadeOnRicochetChar)
    {
        base.RicochetEffect(hitMadeOnRicochetChar);

        // The slowdown is 0.25 of startingSpeed, not of the current speed, so repeated ricochets
        // do not compound: 100 becomes 25 each time.
        if (slowdownOnRicochet)
            speed = startingSpeed * bulletBacktrackOffset;

        if (ricochetObj)
        {
            ricochetObj.SetActive(true);
        }

    }

    /// <summary>
    /// Removes both ricochet budgets for the rest of this flight; OnEnableBullet restores them on
    /// the next activation.
    /// </summary>
    internal void ZeroRicochets()
    {
        nativeRicochets = 0;
        ricochetsLeft = 0;
    }

    /// <summary>
    /// The first call places the laser at extraSpawnPos, detaches it from the bullet, draws it to
    /// position, prepares it for disabling and drops the reference, so later calls skip it while
    /// the field stays null.
    /// </summary>
    internal void UpdateHovl(Vector3 prevPos, Vector3 position)
    {
        if (hovlLaser)
        {
            Vector3 pos = prevPos;

            if (firstHovlUpdate)
            {
                pos = extraSpawnPos;
                Debug.DrawLine(pos, pos + Vector3.up * 8, Color.blue, 5);
                hovlLaser.transform.position = pos;
                firstHovlUpdate = false;
                hovlLaser.transform.parent = null;
                hovlLaser.UpdateLaser(pos, position);
                hovlLaser.DisablePrepare();

                hovlLaser = null;
                
                return;
            }
            hovlLaser.UpdateLaser(pos, position);

            Destroy(hovlLaser.gameObject, 5);
        }
    }

    public void ProcessHit()
    {

    }

    internal virtual void ShowHitEffects(RaycastHit hit)
    {


        PoolManager.instance.ShowBulletEffects(this, hit);

    }


    public void DestroyBullet()
    {
        OnBulletDestruction();

        onThisCollision.Invoke();
    }

    /// <summary>
    /// A non-null target marks a character hit and records whether the bullet passes through it;
    /// the firing weapon, if set, is told about the hit either way.
    /// </summary>
    public override void HitATarget(CharacterZero attackable)
    {
        if (attackable != null)
        {
            hitMadeOnCharacter = true;
            piercingOnCharacter = attackable.BulletPasses();
        }
        if (weaponAsFather)
        {
            weaponAsFather.FlagTargetHit(attackable, attackable != null, isMelee);


        }
    }


    internal virtual void SetBulletOwner(CharacterBasic charbasic)
    {
        bulletOwner = charbasic;

    }

    public virtual void IgnoreCollidersFrom(CharacterBasic owner)
    {
    }


    public GameObject ricochetObj;

    WeaponBase weaponAsFather; //this is a reference for the weapon who shooted it... usually

    /// <summary>
    /// Stores the firing weapon and makes its owner the bullet owner.
    /// </summary>
    internal void GetWeaponRef(WeaponBase weaponBase)
    {
        weaponAsFather = weaponBase;
        SetBulletOwner(weaponBase.owner);
    }

    Vector3 extraSpawnPos;

    /// <summary>
    /// extraSpawnPos is one unit behind the muzzle along its forward and serves as the laser start.
    /// Laser shots only move the laser to the muzzle. Otherwise showBulletFromBarrel moves the
    /// bullet to the muzzle, aims it along the muzzle forward and resets _prevPos to match.
    /// </summary>
    internal void AddMuzzleRef(Transform muzzleRef)
    {
        realPos = transform.position;
        realDirection = transform.forward;
        extraSpawnPos = muzzleRef.position - muzzleRef.transform.forward;


        if (hovlLaser)
        {
            hovlLaser.transform.position = muzzleRef.position;
            return;
        }

        if (showBulletFromBarrel)
        {
            transform.position = muzzleRef.position;

            transform.LookAt(transform.position + muzzleRef.forward);

            _prevPos = _transform.position;
        }
    }
}
