/*
 * Drone enemy covering ground and ceiling spiders as well as flying variants. StartChar decides
 * whether a non-flying drone clings to the ceiling. UpdateCharFixed keeps flying drones aloft with
 * either an older velocity-boost hover or a force-based hover that also swaps drag values.
 * GetKilled picks a sword, headshot, shock, frozen or flying death. Several of these end in
 * BlowupAfterShock or a dead-body collision, which spawn one explosion, guarded by explosionMade,
 * and destroy the object. A player kick either kills the drone outright or is passed on scaled by
 * kickDisRatio.
 */
using UnityEngine;

public class CharacterDrone : CharacterArmedShooter
{
    public enum SpiderMode
    {
        random,
        onGround,
        onCeil
    }
    public bool killeableByPlayerKick = true;
    public GameObject explosionToSpawnOnDeath;
    public GameObject explosionToFatality;
    public bool mayGetStuckOnCeiling;
    private bool isStuckOnCeiling;
    /// <summary>
    /// Number of steel particles spawned in the default flying death.
    /// </summary>
    public int numStellParticlesOnDeath = 12;
    /// <summary>
    /// Scales the kick direction and force. With 1.75, a lethal kick launches the drone at dir·28
    /// plus 1.4 upward.
    /// </summary>
    public float kickDisRatio = 1.75f;
    /// <summary>
    /// random picks ceiling or ground with even odds at start; onGround and onCeil force the
    /// choice.
    /// </summary>
    public SpiderMode spiderMode = SpiderMode.random;
    public bool showShockDeath;
    public bool jumpAtPlayerAtStartChar;
    public bool blowInIcePieces;
    private bool explosionMade;
    public bool skipKillbonusOnHard;
    public bool skipDamageOnDeadbodyCollision;
    /// <summary>
    /// Selects UpdateFlyFixedNEW instead of the velocity-boost hover.
    /// </summary>
    public bool usesNewFly;
    /// <summary>
    /// Upward force per unit of distance below the target height.
    /// </summary>
    public float floatingPower = 150f;
    /// <summary>
    /// True while the drone is below its target height; underwater drag values apply during that
    /// time.
    /// </summary>
    private bool underwater;
    public float underwaterDrag = 3f;
    public float underwaterAngularDrag = 1f;
    public float airDrag;
    public float airAngularDrag = 0.05f;

    public override void StartChar()
    {
        isDrone = true;
        base.StartChar();
        // Flying drones skip the ceiling logic and the start jump.
        if (flyHeight > 0f)
        {
            if ((bool)animator)
            {
                animator.SetBool("PlayAfterReact", true);
            }
            return;
        }
        bool flag = u.RandomN() > 0.5f;
        if (spiderMode == SpiderMode.onGround)
        {
            flag = false;
        }
        else if (spiderMode == SpiderMode.onCeil)
        {
            flag = true;
        }
        RaycastHit hitInfo;
        // Clinging needs a default-mask surface within 20 units above; otherwise the drone stays
        // on the ground. Clinging flips the capsule center, places the drone 0.25 below the hit,
        // flips the sprite, stops walking and disables gravity.
        if (flag && Physics.Raycast(base.transform.position, Vector3.up, out hitInfo, 20f, LayerData.instance.defaultMask))
        {
            walkSpeed = 0f;
            CapsuleCollider component = GetComponent<CapsuleCollider>();
            Vector3 center = component.center;
            center.y *= -1f;
            component.center = center;
            base.transform.position = hitInfo.point + Vector3.up * -0.25f;
            billboardRef.GetComponent<SpriteRenderer>().flipY = true;
            isStuckOnCeiling = true;
            rigidbody.useGravity = false;
            staticCharacter = true;
        }
        if (jumpAtPlayerAtStartChar)
        {
            // Launches the drone toward the player at speed 8.
            Vector3 v = MainPlayer.instance.transform.position - base.transform.position;
            SetForceVector(v.normalized * 8f);
        }
    }

    public override void BlowUpAsFrozen()
    {
        AudioManager.instance.PlayEnemyDeath(base.transform, isDrone);
        UnityEngine.Object.Destroy(base.gameObject);
        // Object.Destroy takes effect at the end of the frame, so the collider can still be read
        // to place the 50 ice particles.
        CapsuleCollider component = GetComponent<CapsuleCollider>();
        for (int i = 0; i < 50; i++)
        {
            PoolManager.CreateElementalAtRandomCapsulePos(component, PoolManager.ElementType.IceBlood);
        }
        ScoreSystem.GrantScore(ScoreSystem.ScoreType.KickSomeIce, GetCenterPos());
    }

    internal override void GetKilled(DeathType killcode = DeathType.standard)
    {
        // The controller is notified even when the drone is already dead; the rest runs only for a
        // living drone.
        if ((bool)controller)
        {
            controller.FlagEnemyKilledForSomeReason();
        }
        if (!IsAlive())
        {
            return;
        }
        if (grantsMultiKill)
        {
            MainPlayer.instance.KillMadeOn(this);
        }
        ScoreSystem.GrantScore(ScoreSystem.ScoreType.BaseKill, PlayerCameraControl.GetScorePos());
        base.gameObject.layer = LayerMask.NameToLayer("DeadBody");
        SetDead();
        desiredWalkDirection = Vector3.zero;
        if (killcode == DeathType.swordCut || killcode == DeathType.swordCutLeft || killcode == DeathType.swordHorizontalChest || killcode == DeathType.swordHorizontalHeadshot)
        {
            SetDieSwordChop(killcode == DeathType.swordCutLeft);
        }
        else
        {
            // A headshot throws the drone forward at 8 with 1.5 upward and explodes it 0.75 s
            // later; a shock death explodes it after 2 s.
            if ((bool)headRef && (killcode == DeathType.headshot || killcode == DeathType.headshotByBottle))
            {
                SetDieHeatshot();
                Vector3 vector = billboardRef.transform.forward * 8f;
                vector.y = 1.5f;
                SetForceVector(vector);
                Invoke("BlowupAfterShock", 0.75f);
                return;
            }
            if (showShockDeath && killcode == DeathType.shock)
            {
                PlayShockDeath();
                Invoke("BlowupAfterShock", 2f);
                return;
            }
            // Shattering into ice needs blowInIcePieces; without it, a freeze break falls through
            // to the default death.
            if (blowInIcePieces && killcode == DeathType.FreezeBroken)
            {
                BlowUpAsFrozen();
                return;
            }
            // A ceiling drone regains gravity so its body falls.
            if (isStuckOnCeiling)
            {
                rigidbody.useGravity = true;
            }
            // Default death: the drone is lifted 0.5 units, then thrown along the last hit
            // direction at 12 with a vertical speed of 2.
            Vector3 v = lastHitDirection.normalized * 12f;
            SetPosition(base.transform.position + Vector3.up * 0.5f);
            v.y = 2f;
            SetForceVector(v);
            SetDieFlying(false);
            for (int i = 0; i < numStellParticlesOnDeath; i++)
            {
                PoolManager.CreateElementalAt(base.transform.position + u.RandomVec3(0.2f), PoolManager.ElementType.Steel);
            }
        }
    }

    public void BlowupAfterShock()
    {
        AudioManager.instance.PlayEnemyDeath(base.transform, isDrone);
        UnityEngine.Object.Destroy(base.gameObject);
        ShowDamagerExplosion();
    }

    private void ShowDamagerExplosion()
    {
        // Blow-up and dead-body collision can both reach this method, but the flag limits it to
        // one explosion.
        if (!explosionMade)
        {
            explosionMade = true;
            if ((bool)explosionToSpawnOnDeath)
            {
                // Fatality or player kills use explosionToFatality when it is set; otherwise
                // explosionToSpawnOnDeath is used. Nothing spawns if explosionToSpawnOnDeath is
                // unset, even when explosionToFatality exists.
                bool flag = true;
                if (fatalityMade)
                {
                    flag = false;
                }
                if (killedByPlayer)
                {
                    flag = false;
                }
                if (!flag && (bool)explosionToFatality)
                {
                    UnityEngine.Object.Instantiate(explosionToFatality, GetCenterPos(), base.transform.rotation);
                }
                else
                {
                    UnityEngine.Object.Instantiate(explosionToSpawnOnDeath, GetCenterPos(), base.transform.rotation);
                }
            }
        }
    }

    public override void GrantStandardKillScore(Vector3 pos)
    {
        if (!SkippingStdBonus())
        {
            // With skipKillbonusOnHard, no score is granted when IsMaxAllowedDifficulty(Challenge)
            // returns true.
            if (skipKillbonusOnHard && MadMulletCopTM.IsMaxAllowedDifficulty(MadMulletCopTM.GameDifficulty.Challenge))
            {
                return;
            }
            // Flying drones score FlyinDroneKill and ground drones score DroneKilled.
            if (flyHeight != 0f)
            {
                ScoreSystem.GrantScore(ScoreSystem.ScoreType.FlyinDroneKill, pos);
            }
            else
            {
                ScoreSystem.GrantScore(ScoreSystem.ScoreType.DroneKilled, pos);
            }
        }
    }

    /// <summary>
    /// On any dead-body collision the drone plays its death sound, explodes and is destroyed.
    /// Unless skipDamageOnDeadbodyCollision is set, it also deals explosion damage equal to current
    /// health plus 10 to a non-player shooter it hits.
    /// </summary>
    public override void DeadbodyCollisionEnter(Vector3 collisionPoint, Vector3 collisionDirection, Collider collider, bool skipGroundcheck = false)
    {
        if (!skipDamageOnDeadbodyCollision)
        {
            DeadbodyCollisionWithStuff(collisionPoint, collisionDirection, collider, skipGroundcheck);
            CharacterArmedShooter component = collider.gameObject.GetComponent<CharacterArmedShooter>();
            if ((bool)component && !component.isMainPlayer)
            {
                component.DoDamage(component.healthCurrent + 10f, base.transform.position, DamageType.Explosion, rigidbody.velocity);
            }
        }
        AudioManager.instance.PlayEnemyDeath(base.transform, isDrone);
        ShowDamagerExplosion();
        UnityEngine.Object.Destroy(base.gameObject);
    }

    public override void UpdateCharFixed()
    {
        base.UpdateCharFixed();
        if (flyHeight != 0f)
        {
            UpdateFlyFixed();
        }
    }

    private void UpdateFlyFixed()
    {
        if (!IsAlive())
        {
            return;
        }
        if (isFrozen)
        {
            RaycastHit hitInfo;
            // A frozen flyer shatters once ground lies within 0.55 units below it.
            if (Physics.Raycast(base.transform.position, Vector3.down, out hitInfo, flyHeight, LayerData.instance.defaultMask) && hitInfo.distance < 0.55f)
            {
                BlowUpAsFrozen();
            }
        }
        else if (usesNewFly)
        {
            UpdateFlyFixedNEW();
        }
        else
        {
            // The old hover acts only while the drone is falling, and only when flyActorGround
            // lies within flyHeight below.
            if (!(rigidbody.velocity.y < 0f))
            {
                return;
            }
            RaycastHit groundHit;
            if (Physics.Raycast(base.transform.position, Vector3.down, out groundHit, flyHeight, LayerData.instance.flyActorGround))
            {
                Vector3 velocity = rigidbody.velocity;
                float lift = 1f;
                // Lift grows as the drone nears the ground: at half of flyHeight, lift is 0.5,
                // adding 1.5·fixedDeltaTime·100 to vertical speed.
                lift -= groundHit.distance / flyHeight;
                lift = Mathf.Clamp01(lift);
                // With a fixedDeltaTime of 0.02, the added speed ranges from 2 at the edge of
                // flyHeight to 4 at ground contact.
                velocity.y += (1f + lift) * Time.fixedDeltaTime * 100f;
                rigidbody.velocity = velocity;
            }
        }
    }

    public override bool HitByPlayerKick(Vector3 position, Vector3 dir, float ratio = 1f, DamageType damageType = DamageType.Standard)
    {
        // A kickable drone grants the kick score 5 units ahead along the kick, skips the standard
        // kill bonus, takes lethal push damage and is launched; the call reports false.
        if (killeableByPlayerKick)
        {
            ScoreSystem.GrantScore(ScoreSystem.ScoreType.KickDrone, base.transform.position + dir.normalized * 5f);
            SkipStandardBonus();
            DoDamage(healthCurrent + 10f, position, DamageType.Push, dir * kickDisRatio);
            SetForceVector((dir + Vector3.up * 0.05f) * kickDisRatio * 16f);
            return false;
        }
        // Otherwise the base kick runs with both direction and ratio scaled by kickDisRatio.
        return base.HitByPlayerKick(position, dir * kickDisRatio, ratio * kickDisRatio);
    }

    public override void SetDieSwordChop(bool leftcut = false)
    {
        base.SetDieSwordChop(leftcut);
        // A sword chop removes the drone right after the base death setup.
        UnityEngine.Object.Destroy(base.gameObject);
    }

    private void UpdateFlyFixedNEW()
    {
        if (!IsAlive())
        {
            return;
        }
        // The default goal lies 5 units below the drone, so with no ground in range it sinks
        // freely.
        float targetHeight = base.transform.position.y - 5f;
        RaycastHit hitInfo;
        // Ground within flyHeight + 5 sets the goal to flyHeight above the hit point.
        if (Physics.Raycast(base.transform.position, Vector3.down, out hitInfo, flyHeight + 5f, LayerData.instance.flyActorGround))
        {
            targetHeight = hitInfo.point.y + flyHeight;
            Debug.DrawLine(base.transform.position, hitInfo.point + Vector3.up * flyHeight);
        }
        // With a target, the goal becomes 1 unit above the target's center, capped at 1 unit above
        // the drone's current height.
        if (controller.TargetIsAvailable())
        {
            targetHeight = controller.currentTarget.GetCenterPos().y + 1f;
            if (targetHeight > base.transform.position.y + 1f)
            {
                targetHeight = base.transform.position.y + 1f;
            }
        }
        float heightAboveTarget = base.transform.position.y - targetHeight;
        // Force scales with the shortfall: 2 units below the goal with a floatingPower of 150
        // gives 300 upward. Entering or leaving this state switches the drag values.
        if (heightAboveTarget < 0f)
        {
            rigidbody.AddForceAtPosition(Vector3.up * floatingPower * Mathf.Abs(heightAboveTarget), base.transform.position);
            if (!underwater)
            {
                underwater = true;
                SwitchWaterState(true);
            }
        }
        else if (underwater)
        {
            underwater = false;
            SwitchWaterState(false);
        }
    }

    private void SwitchWaterState(bool v)
    {
        // Applies either the underwater or the air values for drag and angular drag, according to
        // the underwater field.
        if (underwater)
        {
            rigidbody.drag = underwaterDrag;
            rigidbody.angularDrag = underwaterAngularDrag;
        }
        else
        {
            rigidbody.drag = airDrag;
            rigidbody.angularDrag = airAngularDrag;
        }
    }
}
