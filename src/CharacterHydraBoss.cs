/*
 * Runs a two-phase hydra boss. StartChar hides the tentacles and disables the component until
 * ShowTentacles shares out the boss health among them and, two seconds later, FinalShow turns on
 * combat objects, the controller, physics and colliders. During the tentacle phase, hits on the
 * body go to the nearest tentacle head, and TentacleHit turns tentacle damage back into boss
 * health and tentacle losses. When no tentacles remain, ExitTentaclePhase opens the final phase.
 * UpdateCharFixed drives triball, shockwave, tentacle and rapid-fire discharge attacks. A fatality
 * kick ends the fight with an explosion and a flashlight equip on the player.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class CharacterHydraBoss : CharacterBossBase
{
    public GameObject finalJumpExplosion;
    public GameObject finalExecutionExplosion;
    /// <summary>
    /// Health given to each tentacle in ShowTentacles; it is the boss health divided by the
    /// tentacle count.
    /// </summary>
    private float healthSlice = 1f;
    /// <summary>
    /// True until every tentacle is gone. It decides whether DoDamage forwards hits to tentacles
    /// and whether UpdateAttackMode uses tentacles or the discharge attack.
    /// </summary>
    private bool onTentaclePhase = true;
    public List<HydrabossTentacle> tentacles; 
    public bool isHullVulnerableOnTentaclePhase;
    public Collider[] collidersOfFinalPhase;
    public GameObject[] enableOnCombatStart;
    public GameObject shockwaveAttack;
    public ParticleSystem shockwaveWarning;
    /// <summary>
    /// Tentacle count at start. It is the scale in TentacleHit for how many tentacles the shared
    /// health pool still supports.
    /// </summary>
    int initTentacles = 1;
    /// <summary>
    /// Tentacles still alive in shared-health mode. It is decremented with each explosion and
    /// removal.
    /// </summary>
    int liveTentacles;
    public GameObject[] enableOnFinalPhase;
    public GameObject[] disableOnFinalPhase;
    public bool tentaclesIndependentHealth;
    /// <summary>
    /// Caps damage sounds from TentacleHit at three per frame. LateUpdateChar resets it.
    /// </summary>
    int damageSoundsThisTurn;
    public TriBallCharger triBallCharger;
    public GameObject[] finalAttackBullets;
    public ParticleSystem finalAttackMuzzle;
    public float finalAttackOffset = 3f;
    public GameObject[] weaponRefs;
    int startingTentacles;
    List<CharacterBasic> neckNodes = new List<CharacterBasic>();
    /// <summary>
    /// Stays -1 until InitNewAttackPattern runs with tentacles present. After that it is 0 above
    /// half health and 1 below, and it selects the weaponRefs entry.
    /// </summary>
    int currentAttackState = -1;
    /// <summary>
    /// Seconds to the next tentacle volley or discharge shot. Intervals are added to it rather than
    /// assigned, so an overshoot carries into the next wait.
    /// </summary>
    float nextAttackTimer = 2f;
    float shockwaveTimer = 5f;
    float triballsInterval = 10f;
    /// <summary>
    /// Set by the fatality kick so that a later dead-body collision also calls BlowupAfterShock.
    /// </summary>
    bool clearendToGo;

    /// <summary>
    /// waitingFinalShow marks a FinalShow still scheduled from ShowTentacles. lockFinalShow makes
    /// that scheduled call return early once ExitTentaclePhase has already run it.
    /// </summary>
    bool waitingFinalShow, lockFinalShow;
    public FMODUnity.EventReference soundBossShow, soundBossDie, soundDamage;

    public GameObject sodaMachine;
    public UnityEvent eventOnFinalJump;

    /// <summary>
    /// Leaves base.StartChar for ShowTentacles. Disabling the component stops its Unity updates
    /// until ShowTentacles enables it again.
    /// </summary>
    public override void StartChar()
    {
        foreach (HydrabossTentacle t in tentacles) { t.ShowYourself(false); }
        initTentacles = tentacles.Count;
        liveTentacles = tentacles.Count;

        triBallCharger.Init(this);

        enabled = false;
    }
    public override bool SpecialRDBCase()
    {   
        return true;
    }
    /// <summary>
    /// Returns true as soon as any link of any tentacle chain lies at or below a 0.65 dot product
    /// from forward, seen from position. Null tentacles and links are skipped.
    /// </summary>
    public override bool SpecialRDBHitConfirm(Vector3 position, Vector3 forward)
    {
        foreach (HydrabossTentacle t in tentacles)
        {
            if (t)
            {
                foreach (Transform tt in t.chain)
                {
                    if (tt)
                    {
                        Vector3 ff = (tt.position - position);
                        float dotDir = Vector3.Dot(forward, ff.normalized);
                        if (dotDir <= 0.65f)
                        {
                            return true;
                        }
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Resetting here lets the next frame play up to three more damage sounds.
    /// </summary>
    public override void LateUpdateChar()
    {
        base.LateUpdateChar();
        damageSoundsThisTurn = 0;
    }
    /// <summary>
    /// Takes damage reported for one tentacle and always returns true. In shared-health mode, the
    /// surviving tentacle count is ceil(health / healthMax * initTentacles). With healthMax 100 and
    /// 4 tentacles, health at 60 gives ceil(2.4) = 3, so one tentacle explodes. Health at 20 gives
    /// 1, so three explode: the hit tentacle first, then those nearest the contact point. In
    /// independent mode the boss health is the sum of the remaining tentacles' health.
    /// </summary>
    internal bool TentacleHit(HydrabossTentacle tentacle, float damageValue, Vector3 contactPoint, DamageType damageType, Vector3 hitDirection)
    {
        bool hit = false;
        if (damageSoundsThisTurn < 3)
        {
            AudioManager.instance.PlayAudio(soundDamage, contactPoint);
            damageSoundsThisTurn++;
        }

        if (tentaclesIndependentHealth == false)
        {
            healthCurrent -= damageValue;
            int rTentacles = Mathf.CeilToInt(healthCurrent / healthMax * initTentacles);
            if (rTentacles < liveTentacles)
            {
                // Removes every list entry equal to the hit tentacle, iterating backwards so
                // RemoveAt does not skip entries. A tentacle not in the list explodes nothing
                // here.
                for (int i = tentacles.Count - 1; i >= 0; i--)
                {
                    HydrabossTentacle t = tentacles[i];
                    if (t == tentacle)
                    {
                        t.ExplodeMeeeee();
                        liveTentacles--;
                        tentacles.RemoveAt(i);
                        hit = true;
                    }
                }

                // Explodes tentacles nearest the contact point until the count matches. Only
                // tentacles under 666 units away qualify; when none qualify, rTentacles is forced
                // high so the loop ends.
                while (rTentacles < liveTentacles)
                {
                    int withClosest = -1;
                    float closestDist = 666;
                    for (int i = tentacles.Count - 1; i >= 0; i--)
                    {
                        HydrabossTentacle t = tentacles[i];
                        float dist = Vector3.Distance(contactPoint, t.transform.position);
                        if (dist < closestDist)
                        {
                            closestDist = dist;
                            withClosest = i;
                        }
                    }
                    if (withClosest >= 0)
                    {
                        HydrabossTentacle t = tentacles[withClosest];
                      
                        hit = true;
                        t.ExplodeMeeeee();
                        liveTentacles--;
                        tentacles.RemoveAt(withClosest);
                    }
                    else
                    {
                        rTentacles = 666;
                    }

                }

                               }            
        } else
        {
            // A tentacle is removed only once its own health has reached zero.
            if (tentacle.healthCurrent <= 0)
            {
                tentacles.Remove(tentacle);
              hit = true;
            }

            // Null entries are skipped. The boss health bar then reflects only the tentacles still
            // listed.
            float sum = 0;
            foreach (HydrabossTentacle t in tentacles)
            {
                if (t != null)
                {
                    sum += t.healthCurrent;
                } 
            }
            healthCurrent = sum;
        }

        // An empty list ends the tentacle phase. Otherwise any lost tentacle triggers a weapon
        // refresh on the survivors, based on the new health ratio.
        if (tentacles.Count <= 0) {
            ExitTentaclePhase();
        } else if (hit)
        {
            InitNewAttackPattern();
        }
        return true;
    }

    /// <summary>
    /// Keeps the node's CharacterBasic component so ClearNeckNodes can kill it later. A null
    /// GameObject is ignored.
    /// </summary>
    internal void AddNeckNode(GameObject g)
    {
        if (g)
        {
            neckNodes.Add(  g.GetComponent<CharacterBasic>()  );
        }
    }

    /// <summary>
    /// Called each physics step while a target exists and the boss is alive and available. The
    /// triball charger fires every 10 seconds whenever a player exists. While it is busy, the
    /// attack and shockwave timers pause.
    /// </summary>
    void UpdateAttackMode()
    {
        if (currentAttackState < 0) {
            InitNewAttackPattern();
        }
        triballsInterval -= Time.deltaTime;
        if (triballsInterval < 0 && MainPlayer.instance)
        {
            triBallCharger.SetTarget(MainPlayer.instance);
            triballsInterval = 10;
        }

        if (triBallCharger.IsBusy()) { return; }

         nextAttackTimer -= Time.deltaTime;
        float healthRat = healthCurrent/healthMax;
        // Below half health, a shockwave spawns every 5 seconds. The warning particles play during
        // the last second before each one.
        if (healthRat < 0.5f)
        {
            shockwaveTimer -= Time.deltaTime;
            if (shockwaveTimer < 1f && shockwaveTimer > 0f)
            {
                shockwaveWarning.Play();
            }
            if (shockwaveTimer < 0)
            {
                shockwaveWarning.Stop();
                if (shockwaveAttack)
                {
                    GameObject gg = Instantiate(shockwaveAttack, transform.position + Vector3.up * -1.75f, Quaternion.identity, transform.parent);
                    // A lower GetEasyRatio means a faster shockwave. An easy ratio of 0.25 adds
                    // 0.75 to the speed.
                    gg.GetComponent<AttackShockwave>().speed += (1f - GetEasyRatio()) * 1f;
                }
                shockwaveTimer = 5;
               
            }
           
        }
        if (onTentaclePhase)
        {
            if (nextAttackTimer < 0)
            {
                if (tentacles.Count <= 0)
                {
                    return;
                }


                // Builds a pool of tentacle indices. Drawing and removing from it means up to two
                // different tentacles attack per volley, or one if only one remains.
                List<int> atkTentacles = new List<int>();
                for (int i = 0; i < tentacles.Count; i++)
                {
                    atkTentacles.Add(i);
                }
                                
                bool enough = false;
                int plussss=0;
                while (enough == false)
                {
                    int howManyTentaclesoo = pelderen.Utils.Random(0, atkTentacles.Count);
                    HydrabossTentacle t = tentacles[atkTentacles[howManyTentaclesoo]];
                    atkTentacles.RemoveAt(howManyTentaclesoo);
                    plussss++;

                    t.InitAttack(controller.currentTarget);
                    if (plussss >=2 || atkTentacles.Count <= 0)
                    {
                        enough = true;
                    }               
                }                
                // After a volley, the next one comes 2 to 4 seconds later.
                nextAttackTimer += pelderen.Utils.Random(2f, 4f);
            }
        }
        else
        {
            //discharge attack....
            if (nextAttackTimer < 0)
            {
                // In the final phase the boss fires one discharge bullet every 0.2 seconds.
                DischargeAttackF();
                nextAttackTimer += 0.2f;
            }        
        }
    }

    /// <summary>
    /// Picks a random bullet prefab and a random offset in the billboard's right/up plane. The same
    /// offset is applied to both the spawn point and the aim point, so shots spread out around the
    /// target instead of converging. The bullet ignores the boss's own colliders.
    /// </summary>
    void DischargeAttackF()
    {
        finalAttackMuzzle.Play();
        GameObject gg = finalAttackBullets[pelderen.Utils.Random(0, finalAttackBullets.Length)];
        Vector3 vvv = pelderen.Utils.RandomVec3(finalAttackOffset);
        Vector3 generationPos = billboardRef.transform.position + billboardRef.transform.right * vvv.x + billboardRef.transform.up * vvv.y;

        Vector3 targetPos = controller.currentTarget.GetCenterPos();
        targetPos +=  (billboardRef.transform.right * vvv.x + billboardRef.transform.up * vvv.y);

        GameObject createdBullet = Instantiate(gg, generationPos, billboardRef.rotation, transform.parent);
        createdBullet.transform.LookAt(targetPos);
        Bullet bullet = createdBullet.GetComponent<Bullet>();
        bullet.IgnoreCollidersFrom(this);      
    }

    /// <summary>
    /// The first call records startingTentacles. With no tentacles it returns early and leaves the
    /// state at -1, so UpdateAttackMode retries on later steps. The state index is clamped to the
    /// last weaponRefs entry, so weaponRefs needs at least one element.
    /// </summary>
    void InitNewAttackPattern()
    {
        if (currentAttackState < 0)
        {
            startingTentacles = tentacles.Count;
            if (tentacles.Count <= 0)
            {
                return;
            }
        }

        currentAttackState = 0;
        float healthRat = healthCurrent / healthMax;
        if (healthRat < 0.5f)
        {
            currentAttackState = 1;
        }

        int index = Mathf.Min(currentAttackState, weaponRefs.Length - 1);
        GameObject newWeapons = weaponRefs[index];
        foreach (HydrabossTentacle t in tentacles)
            { t.GetWeaponRef(newWeapons); }      
    }
    
    /// <summary>
    /// In the tentacle phase the body takes no damage itself. The hit goes to the tentacle whose
    /// head is nearest the contact point (within 6666 units), without the attacker, and true is
    /// returned even when no tentacle qualifies.
    /// </summary>
    public override bool DoDamage(float damageValue, Vector3 contactPoint, DamageType damageType, Vector3 hitDirection, CharacterZero attacker)
    {
        if (onTentaclePhase)
        {
            int closest = -1;
            float closestDist = 6666;
            for (int i = 0; i < tentacles.Count; i++)
            {
                float dist = Vector3.Distance(contactPoint, tentacles[i].GetHeadPos() );
                if (dist < closestDist)
                {
                    closestDist = dist;
                    closest = i;
                }
            }
            if (closest >= 0)
            {
                tentacles[closest].DoDamage(damageValue, contactPoint, damageType, hitDirection);
            }
            return true;
        }
        if (damageType == DamageType.Freeze)
        {
            // Freeze hits in the final phase scatter seven ice elementals around the contact
            // point.
            for (int i = 0; i < 7; i++)
            {
                PoolManager.CreateElementalAt(contactPoint + pelderen.Utils.RandomVec3(0.2f), PoolManager.ElementType.Ice, false);
            }

        }

        isJumpingFlag = false;
      return  base.DoDamage(damageValue, contactPoint, damageType, hitDirection, attacker);
    }

    internal override void EnterOnFinishHimMode()
    {
        base.EnterOnFinishHimMode();
        GetComponent<EnemyControllerHydraboss>().FlagFatalityMode();
    }

    public override void ReceivedFatalityKick(Vector3 position, Vector3 dir, float ratio = 1)
    {
        base.ReceivedFatalityKick(position, dir, ratio);
        // Launches the body along the billboard's forward at 8 units with a small upward
        // component.
        Vector3 kickForceVector = billboardRef.transform.forward * 8;
        kickForceVector.y = 1.5f;
        SetForceVector(kickForceVector);
        clearendToGo = true;

        Debug.Log("did fatality kick");

        //blow up
        BlowupAfterShock();
        LateKeyEquip();

        GameDataHelper.FlagAchievCount(43);
    }

    /// <summary>
    /// Hides the player's current weapon and equips the flashlight with argument 6 in one step.
    /// </summary>
    public void LateKeyEquip()
    {
        Debug.Log("late key equip");
        MainPlayer.instance.GetComponent<PlayerControl>().GetCurrentWeapon().gameObject.SetActive(false);
        MainPlayer.instance.GetComponent<PlayerControl>().EquipFlashLightAtOnce(  6);
    }

    /// <summary>
    /// Replaces the base dead-body collision handling. Impacts only matter after a fatality kick
    /// has set clearendToGo.
    /// </summary>
    public override void DeadbodyCollisionEnter(Vector3 collisionPoint, Vector3 collisionDirection, Collider collider, bool skipGroundcheck = false)
    {
        if (clearendToGo)
        {
            Debug.Log("BLOW fatality kick");
            BlowupAfterShock();
        }
    }
    public void BlowupAfterShock()
    {
        AudioManager.instance.PlayEnemyDeath(transform, isDrone);
        Destroy(gameObject);
        if (finalExecutionExplosion)
        {
            Instantiate(finalExecutionExplosion, GetCenterPos(), transform.rotation);
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Kills each live neck node by dealing one more than its maximum health, then clears the list.
    /// </summary>
    void ClearNeckNodes()
    {
        foreach (CharacterBasic c in neckNodes)
        {
            if (c)
            {
                c.DoDamage(c.healthMax + 1
                    , c.transform.position
                    , DamageType.Standard
                    , Vector3.up);
            }
        }
        neckNodes.Clear();
    }

    /// <summary>
    /// When there is no target, or the boss is dead or unavailable, neck nodes are cleared every
    /// step instead of attacking.
    /// </summary>
    public override void UpdateCharFixed()   {
        if (controller.currentTarget != null && IsAlive() && IsBossAvailable())
        {
            UpdateAttackMode();
        } else
        {
            ClearNeckNodes();
        }
        base.UpdateCharFixed();

        if (flyHeight != 0) { UpdateFlyFixed(); }
    }

    /// <summary>
    /// Called externally to start the fight. It runs the base StartChar that StartChar skipped and
    /// splits the current health evenly: 300 health over 3 tentacles gives 100 each. Final-phase
    /// colliders stay off until ExitTentaclePhase, and FinalShow follows after 2 seconds.
    /// </summary>
    public void ShowTentacles()
    {
        AudioManager.instance.PlayAudio(soundBossShow, transform);
        base.StartChar();

        foreach (Collider c in collidersOfFinalPhase)
        {
            c.enabled = false;
        }
        healthSlice = healthCurrent / tentacles.Count;
        foreach (HydrabossTentacle t in tentacles)
        {
            t.Init(this);        
            t.healthCurrent = healthSlice;
        }
        foreach (HydrabossTentacle t in tentacles)
        {
            t.ShowYourself(true);
        }
        enabled = true;
        waitingFinalShow = true;
        Invoke("FinalShow", 2);
    }

    public void FinalShow()
    {
        if (lockFinalShow) { return; }

        waitingFinalShow = false;
        foreach (GameObject g in enableOnCombatStart)
        {
            g.SetActive(true);
        }
            enabled = true;
        controller.enabled = true;

        rigidbody.isKinematic = false;
        foreach (Collider c in GetComponents<Collider>())
        {
            c.enabled = true;
        }

        if (sodaMachine) {

            sodaMachine.SetActive(false);
        }

    }

    /// <summary>
    /// Runs a pending FinalShow at once and locks out the scheduled call. onTentaclePhase must be
    /// false before DoDamage, or the hit would be routed to the now-empty tentacle list instead of
    /// the base damage path. Health is zeroed first, so the 1-point hit lands on a boss with no
    /// health left.
    /// </summary>
    void ExitTentaclePhase()
    {
        if (waitingFinalShow)
        {
            FinalShow();
            lockFinalShow = true;
        }
        Debug.Log("boss: exit tentacle phase");
        SetInvencibility(false);
        onTentaclePhase = false;
        healthCurrent = 0;
        foreach (Collider c in collidersOfFinalPhase)
        {
            c.enabled = true;
        }
        foreach (GameObject g in enableOnFinalPhase)
        {
            g.SetActive(true);
        }
        foreach (GameObject g in disableOnFinalPhase)
        {
            g.SetActive(false);
        }
        DoDamage(1, transform.position, DamageType.Standard, Vector3.up);

        ClearNeckNodes();

        AudioManager.instance.PlayAudio(soundBossDie, transform);
    }

    internal override void EndFinalJump()
    {
        Instantiate(finalJumpExplosion, transform.position, transform.rotation, transform.parent);
        if (eventOnFinalJump != null) { eventOnFinalJump.Invoke(); }
        base.EndFinalJump();
    }

    /// <summary>
    /// Runs only when flyHeight is non-zero, and does nothing once dead. A frozen boss blows up
    /// when the ground is within 0.55 units below it. Otherwise it hovers.
    /// </summary>
    void UpdateFlyFixed()
    {
       if (!IsAlive()) { return; }
        if (isFrozen)
        {
    
            RaycastHit hit;
            if (Physics.Raycast(transform.position, Vector3.down, out hit, flyHeight, LayerData.instance.defaultMask))
            {
                if (hit.distance < 0.55f)
                {
                    BlowUpAsFrozen();
                }
            }
            return;
        } else
        {
            RaycastHit hit;
            float realFlyHeight = flyHeight;
            // The hover height is halved while a fatality is available, which brings the boss
            // lower.
            if (IsAvailableForFatality()) {
                realFlyHeight *= 0.5f;
            }
            // Lift is applied only when the boss is not already rising and the ground is within
            // hover height. The boost grows as the boss gets closer to the ground: with height 4,
            // ground at 1 and a fixed step of 0.02, the ratio is 0.75 and the boost is (1 + 1.5) *
            // 2 = 5.
            if (rigidbody.velocity.y <= 0.1f && Physics.Raycast(transform.position, Vector3.down, out hit, realFlyHeight, LayerData.instance.flyActorGround)) {
                Vector3 remountVelocity = rigidbody.velocity;
                float availableRatio = 1f - (hit.distance / realFlyHeight);
                availableRatio = Mathf.Clamp01(availableRatio);

                remountVelocity.y +=  (( 1f + availableRatio *2f) * Time.fixedDeltaTime*100);
                rigidbody.velocity = remountVelocity;
                SetForceVector(Vector3.zero);
            }
        }

    }
}
