/*
 * Drives a multi-phase boss through timed attack states, a dash that depends on health, and
 * steering along waypoints. UpdateControl runs every tick: it counts down the shield-break
 * explosions and the temporary downtime, handles dash starts while staggered, and steers when a
 * mastermind is set. UpdateStateHostile counts down the current pattern in timerr and runs
 * UpdateAttacks. When timerr expires, it either hands control to the mastermind or calls
 * SelectAnotherState. SelectAnotherState first calls DisableAttacks, then arms a weapon, shield,
 * rocket salvo or laser plan. UpdateAttacks then fires that choice once weaponLocked is set
 * through FlagWeaponLocked.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class EnemyController_Boss81 : EnemyController
{
    public WaypointsLoop waypointsLoop;

    /// <summary>
    /// Copy of the inspector-assigned route, captured on the first SetStandardWaypoints call,
    /// because ChangeWaypoints later overwrites waypointsLoop.
    /// </summary>
    WaypointsLoop waypointsLoopRanged;
    public WaypointsLoop waypointsForMelee;

    /// <summary>
    /// Current attack pattern: 0 to 6 can be picked at random, 7 and 8 only through a forced state,
    /// and 666 marks a shield being put away.
    /// </summary>
    int state = 0;

    /// <summary>
    /// Time left in the current attack pattern; UpdateStateHostile picks or requests a new pattern
    /// once it drops below zero.
    /// </summary>
    float timerr = 1;
    float stTimerr = 1;

    /// <summary>
    /// While positive, UpdateStateHostile only counts it down and skips attacks and the pattern
    /// timer.
    /// </summary>
    float haltTime;

    bool lidIsOpen = true;

    /// <summary>
    /// Health fraction below which a stagger starts a dash; SetRatoVal keeps it one ratoInterv
    /// below the health at the time of the call.
    /// </summary>
    float ratonext = 0.8f;
    float ratoInterv = 0.1f;

    internal FinalbossMastermind mastermind;

    public FMODUnity.EventReference speechIntro;
    public FMODUnity.EventReference [] speechAttack;
    public FMODUnity.EventReference [] speechDefeat;

    FMODUnity.StudioEventEmitter fmodEmitter;
    public bool playBossMusic = true;

    public bool usesDash = true;
    float dashTime = -0.1f;

    public bool finalform;

    CharacterBoss81 bossChar;

    public AM_PhotonCannon[] hardcodedCannons;

    AM_PhotonCannon[] currentCannons;

    private float timeToTimeRocketInternal = 3;
    private float randomRocketsInterval = 3;

    public WeaponBase[] weapons;
    public WeaponBase homingRocketLauncher;
    WeaponBase currentWeapon;

    bool rb9 = false;

    float lastSpeechTime;

    public TextAnimated subtitleHpr;

    /// <summary>
    /// True until the laser plan of state 7 has been handed to the cannons; after that, state 7
    /// only watches whether they are still firing.
    /// </summary>
    bool hardcodedNExt = true;

    public List<WeaponBase> rocketsTurn = new List<WeaponBase>();

    /// <summary>
    /// The two lanes picked by InitHardcodedLasers, one per cannon in currentCannons, by index.
    /// </summary>
    private HardcodedCannonsData[] currendHCData = new HardcodedCannonsData[2];

    internal bool usingAllLasers = true;

    /// <summary>
    /// Number of rocket salvos still to be queued in state 6; ResetMultiRocketAttack decrements it
    /// each time it fills the queue.
    /// </summary>
    private int salvosLeft = 2;
    bool usingLoopWaypoints;


    internal override void AwakeController()
    {
        fmodEmitter = GetComponent<FMODUnity.StudioEventEmitter>();
        base.AwakeController();
        bossChar = character as CharacterBoss81;
        // The homing launcher and every rocket weapon are equipped once here, so later ShootBullet
        // calls fire on behalf of this character.
        homingRocketLauncher.GotEquippedBy(character);

        foreach (var item in multiRockets)
        {
            item.GotEquippedBy(character);
        }

        foreach (var item in multiRocketsRoadHitters)
        {
            item.GotEquippedBy(character);
        }
        // Starts with foot jets shown and back jets hidden, matching damage level 0.
        RefreshBackjets(0);
    }
    internal void SetFinalChaseMode()
    {
        // Fills bossChar only when AwakeController has not already done so.
        if(!bossChar)
        {
            bossChar = GetComponent<CharacterBoss81>();
            character = bossChar;
        }
    }
    void SetStandardWaypoints()
    {
        // rb9 makes sure only the first route seen is cached, before any later ChangeWaypoints
        // call replaces waypointsLoop.
        if (!rb9)
        {
            waypointsLoopRanged = waypointsLoop;
            rb9 = true;
        }
        // The route is chosen from the player's current melee status, so each call can switch
        // between the two routes.
        if (MainPlayer.instance.IsMelee())
        {
            ChangeWaypoints(waypointsForMelee);
        }
        else
        {
            ChangeWaypoints(waypointsLoopRanged);
        }
    }

    private void ChangeWaypoints(WaypointsLoop waypoints)
    {
        waypointsLoop = waypoints;
        // Every route change clears the hcy flag; callers that need it set it again after this
        // call.
        hcy = false;
        Debug.Log("--changing waypoints");
    }

    private void SetRatoVal()
    {
        // For example, at 800 of 1000 health the threshold becomes 0.8 - 0.1 = 0.7, so the next
        // dash needs health below 700.
        ratonext = (character.healthCurrent / character.healthMax) - ratoInterv;
    }

    internal override void InitHostileState()
    {
        // The dash threshold is reset even when the controller is disabled.
        SetRatoVal();
        if(!enabled)
        {
            return;
        }
        base.InitHostileState();

        // Only the first hostile entry plays the closing animation and holds the boss in stagger
        // for 2 seconds; later entries go straight back to idle.
        if(lidIsOpen)
        {
            lidIsOpen = false;
            character.SetAniTrigger("SetClose");
            character.JustAddStaggerTime(2);

            Invoke("SayHello", 3);
        }
        else
        {
            PlayReturnToIddle();

        }
        Debug.Log("is melee for boss 8: " + MainPlayer.instance.IsMelee());
        SetStandardWaypoints();

        // Boss music starts with the health bar only in car lock mode; otherwise the bar is shown
        // silently.
        if(MainPlayer.OnCarLockMode())
        {
            InGameHud.instance.ShowBossBar(character , playBossMusic);
        }
        else
        {
            InGameHud.instance.ShowBossBar(character, false);
        }
    }

    public void SayHello()
    {
    }
    void PlayAudio(FMODUnity.EventReference evt , string textkey = "" , bool force = false)
    {
        // Outside forced calls, speech in car mode is dropped while cutscene subtitles are playing
        // audio.
        if(!force && MainPlayer.instance.IsOnCarMode())
        {
            if(InGameHud.instance.cutsceneSkipper.subtitles.IsPlayingAudio())
            {
                return;
            }
        }
        // Resets the timer that UpdateStateHostile uses to space attack taunts 7 seconds apart.
        lastSpeechTime = 0;
        // Deactivating and reactivating the subtitle object makes Unity run its OnEnable again
        // with the new event and key.
        subtitleHpr.gameObject.SetActive(false);
        subtitleHpr.fmodAudio = evt;
        var speechName = textkey;
        // Keeps the text after the last slash: "a/b/intro" gives 4 and then "intro"; with no
        // slash, LastIndexOf returns -1, so the whole key is kept.
        int ppc = speechName.LastIndexOf("/") + 1;
        speechName = speechName.Substring(ppc, speechName.Length - ppc);
        Debug.Log("Boss fala " + speechName + " textkey: " + textkey);

        subtitleHpr.textKey = speechName;
        subtitleHpr.gameObject.SetActive(true);
    }

    internal void InitTrulyFinalAttack()
    {
        // The mastermind path for the last phase: steering switches to stepping through waypoint
        // nodes, and hcy is set after the route flag.
        bossChar.UseLoopingWaypoints();
        usingLoopWaypoints = true;
        hcy = true;
        EnableTimeToTimeRockets();
        // Random rockets fire every 0.5 seconds instead of every 3, after the first one, which
        // still waits for the 3-second start value.
        randomRocketsInterval = 0.5f;
    }

    bool hcy;

    public override void SetMainPlayerAsTarget()
    {
        character = GetComponent<CharacterBasic>();

        (character as CharacterBoss81).ForceInitStuff();

        Debug.Log("force enemy initialization to attack player");
        base.SetMainPlayerAsTarget();
    }

    internal override void UpdatePursuit()
    {
    }

    public override void UpdateControl()
    {
        // Counts up here every tick and is read in UpdateStateHostile to pace taunts.
        lastSpeechTime += Time.deltaTime;
        base.UpdateControl();
        // After ShowShieldBroken sets four explosions, one plays every 0.5 seconds until the count
        // reaches zero.
        if (partExplosionsLeft > 0)
        {
            shieldBrokenTime -= Time.deltaTime;
            if (shieldBrokenTime < 0)
            {
                shieldBrokenTime += 0.5f;
                ShowPartExplosion();
            }
        }
        // When the downtime set by SetTempDowntime or Shutdown runs out, the boss leaves the
        // hidden state.
        if (tempDowntime > 0)
        {
            tempDowntime -= Time.deltaTime;
            if (tempDowntime <= 0)
            {
                EnterHiddenState(false);
            }
        }
        // A dead boss stops walking; with a mastermind it still runs UpdateCircularMovement, which
        // can be halted by haltCircularMovement.
        if (!character.IsAlive())
        {
            if (mastermind)
            {
                UpdateCircularMovement();
            }
            character.SetDesiredWalkDirection(Vector3.zero);
            return;
        }

        if (character.IsOnStagger())
        {
            // For the non-final form this branch is always entered during stagger; the final form
            // enters it only when no dash is running.
            if (!finalform || ((finalform || usesDash) && dashTime <= 0))
            {
                if (finalform || usesDash)
                {
                    // Example: with ratonext at 0.7 and health at 650 of 1000, 0.65 is below 0.7,
                    // so a dash starts and the threshold becomes 0.55.
                    if (character.healthCurrent / character.healthMax < ratonext)
                    {
                        SetRatoVal();
                        InitDashTime();
                        Debug.Log("DASSHHH!");
                    }
                }
                // dashTime starts at -0.1 and ends slightly below zero after a dash, so a stagger
                // without an active dash skips movement; a dash that has just started falls
                // through so it can move.
                if (dashTime < 0)
                {
                    return;
                }
            }
        }

        // With a mastermind, steering happens here; without one, UpdateStateHostile steers
        // instead.
        if (mastermind)
        {
            UpdateCircularMovement();
        }
    }

    float staggTime;
    private void InitDashTime()
    {
        staggTime = 0;
        // Lasts 0.5 seconds; UpdateDashTime counts it down, and it is called only from
        // UpdateCircularMovement, so the dash runs out only while steering runs.
        dashTime = 0.5f;
        AudioManager.instance.PlayAudio(dashSound, transform);
    }
    private void ExitDashTime()
    {
    }

    public bool OnDashTime()
    {
        return dashTime > 0;
    }

    float ghostTrailTimer;
    public FMODUnity.EventReference dashSound;

    private void UpdateDashTime()
    {
        dashTime -= Time.deltaTime;
        if (dashTime <= 0)
        {
            ExitDashTime();
        }
        ghostTrailTimer -= Time.deltaTime;
        if (ghostTrailTimer < 0)
        {
            // Ghost copies spawn every 0.1 seconds, or every 0.025 seconds in final form, which is
            // 10 or 40 per second.
            if (!finalform)
            {
                ghostTrailTimer += 0.1f;
            }
            else
            {
                ghostTrailTimer += 0.025f;
            }
            // Each copy is placed 2 units behind the reference sprite along its forward axis and
            // then reparented to the boss's parent, so it stays in place instead of following the
            // boss.
            GameObject g = Instantiate(dashObjRef, dashObjRef.transform.position + dashObjRef.transform.forward * -2, dashObjRef.transform.rotation, dashObjRef.transform.parent);
            g.transform.localScale = dashObjRef.transform.localScale;
            g.transform.parent = transform.parent;
            SpriteRenderer sp = g.GetComponent<SpriteRenderer>();

            // Each ghost gets one of three colors picked at random.
            int ix = pelderen.Utils.Random(0, 3);
            if (ix == 0)
            {
                sp.color = Color.red;
            }
            else
            if (ix == 1)
            {
                sp.color = Color.blue;
            }
            else
            {
                sp.color = Color.green;
            }
            g.SetActive(true);
        }
    }
    bool usingTimeToTimeRockets;

    public WaypointsLoop defeat2Waypoints;

    private void ShowPartExplosion()
    {
        shieldBrokenExplosions.Play();
        // The 32 yellow parts appear with each of the four delayed explosions, on top of the 64
        // shown at the moment of the break.
        partExplosionsLeft--;
        ShowRandowYellowParts(32);
    }

    bool OnShutdownState;
    float tempDowntime;

    public UnityEngine.GameObject dashObjRef;

    internal override void UpdateStateHostile()
    {
        base.UpdateStateHostile();

        if (!character.IsAlive())
        {
            character.SetDesiredWalkDirection(Vector3.zero);
            return;
        }
        // A stagger freezes the attack logic and the pattern timer; dashes are handled separately
        // in UpdateControl.
        if (character.IsOnStagger())
        {
            return;
        }

        if (mastermind == null)
        {
            UpdateCircularMovement();
        }
        if (haltTime > 0)
        {
            haltTime -= Time.deltaTime;
            return;
        }
        // UpdateAttacks runs before the expiry check below, so when it sets timerr to -1 the
        // pattern ends in the same tick.
        timerr -= Time.deltaTime;
        if (!OnShutdownState)
        {
            UpdateAttacks();
        }
        if (timerr < 0)
        {
            // After Shutdown, an expired timer picks no new pattern.
            if (OnShutdownState)
            {
                return;
            }
            if (mastermind != null)
            {
                mastermind.BossAttackPatternFinished();
            }
            else
            {
                // Passing -1 lets SelectAnotherState keep its random pick instead of forcing a
                // state.
                SelectAnotherState(-1);
            }

        }
        // After 7 seconds without speech, a random taunt plays, and PlayAudio resets the timer.
        if (lastSpeechTime > 7)
        {
            lastSpeechTime = 0;
            if (speechAttack.Length > 0)
            {
                PlayAudio(speechAttack[pelderen.Utils.Random(0, speechAttack.Length)]);
            }
        }
    }

    private void ResetStuff()
    {
        usingTimeToTimeRockets = false;
        Debug.Log("----shutfown random rockets");
        // Back at the 3-second start value, so the next enable waits 3 seconds before the first
        // random rocket.
        timeToTimeRocketInternal = 3;
    }

    private void ShootRandomMissile()
    {
        // Fires one of the multi-rocket weapons picked at random, outside the salvo queue, and
        // tells the mastermind about the bullet.
        Bullet b = multiRockets[pelderen.Utils.Random(0, multiRockets.Length)].ShootBullet();
        b.IgnoreCollidersFrom(character);
        if (mastermind)
        {
            mastermind.RegisterBullet(b);
        }
    }

    private void UpdateAttacks()
    {
        // Random rockets run alongside whatever pattern is active until DisableAttacks calls
        // ResetStuff.
        if (usingTimeToTimeRockets)
        {
            timeToTimeRocketInternal -= Time.deltaTime;
            if (timeToTimeRocketInternal < 0)
            {
                timeToTimeRocketInternal += randomRocketsInterval;
                ShootRandomMissile();
            }
        }
        // weaponPrepared is cleared by SelectAnotherState and InitHardcodedLasers, so each pattern
        // triggers its animation once.
        if (!weaponPrepared)
        {
            weaponPrepared = true;
            if (state == 0)
            {

            }
            else if (state == 1)
            {
                character.SetAniTrigger("SetAttackShot2");
            }
            else if (state == 2)
            {
                character.SetAniTrigger("SetAttackShot1");
            }
            else if (state == 3)
            {
                character.SetAniTrigger("SetAttackRockets");
            }
            else if (state == 6)
            {
                character.SetAniTrigger("SetAttackRockets");
            }
            else if (state == 7)
            {
                //0 or 1 cannon?
                if (currentCannons.Length == 1)
                {
                    character.SetAniTrigger("SetAttackShot2");
                }
                else
                {
                    character.SetAniTrigger("SetAttackShot1");
                }
            }
        }
        // The homing launcher is held only while the shield pattern, state 5, is active, and is
        // released in every other state.
        homingRocketLauncher.SetTriggerDown(state == 5);
        if (state == 0)
        {

        }
        else if (state == 3)
        {
            // Weapon states re-aim at the player every tick and fire only after weaponLocked is
            // set through FlagWeaponLocked.
            currentWeapon.transform.LookAt(MainPlayer.instance.GetCenterPos());
            currentWeapon.SetTriggerDown(weaponLocked);
        }//rockets
        else if (state == 1 || state == 2)
        {
            currentWeapon.transform.LookAt(MainPlayer.instance.GetCenterPos());
            currentWeapon.SetTriggerDown(weaponLocked);
        }
        else if (state == 4)
        {

        }
        else if (state == 5)
        {
            //showing shield, if its destroyed
            if (bossChar.shieldHealth <= 0)
            {
                timerr = -1;
                PlayShieldDestruction();
            }
        }
        else if (state == 6)
        {
            // While a salvo is still queued or a delay is pending, the pattern timer is pinned at
            // 3 seconds, so it expires 3 seconds after the last rocket.
            if (salvosLeft > 0 || nextRocketTurn > 0)
            {
                //extend 3s timer to wait while still shooting rockets
                timerr = 3;
            }
            if (weaponLocked)
            {
                nextRocketTurn -= Time.deltaTime;
                if (nextRocketTurn < 0)
                {
                    if (rocketsTurn.Count > 0)
                    {
                        // Queued rockets leave 0.125 seconds apart, always from the front of
                        // rocketsTurn.
                        nextRocketTurn = 0.125f;
                        int x = 0;
                        Bullet b = rocketsTurn[x].ShootBullet();
                        b.IgnoreCollidersFrom(character);
                        if (mastermind)
                        {
                            mastermind.RegisterBullet(b);
                        }
                        //on a road hitters salvo, aim at a random point of a laser lane
                        if (onRocketRoadHittersSalvo)
                        {
                            int laneIndex = pelderen.Utils.Random(0, hardcodedCannonsData.Length);
                            var lane = hardcodedCannonsData[laneIndex];
                            {
                                // The target is 0 to 25% of the way from the lane start to its
                                // end, so road-hitter rockets land near the start of a laser lane.
                                float laneFraction = pelderen.Utils.Random(0f, 0.25f);
                                Vector3 targetPos = Vector3.Lerp(lane.start.position, lane.end.position, laneFraction);

                                (b as BulletHomingMissile).SetFixedTargetPos(targetPos);
                            }

                        }

                        rocketsTurn.RemoveAt(x);
                    }
                    else
                    {
                        // Trace with a mastermind: the first salvo uses the normal rockets and
                        // leaves salvosLeft at 1; the refill queues the road hitters, sets
                        // salvosLeft to 0 and waits 6 seconds before they fire. Without a
                        // mastermind there is a single salvo.
                        if (salvosLeft > 0)
                        {
                            ResetMultiRocketAttack(true);
                            if (onRocketRoadHittersSalvo)
                            {
                                nextRocketTurn = 6;
                            }
                            else
                            {
                                nextRocketTurn = 0.5f;
                            }
                        }
                    }
                }
            }
        }
        else if (state == 7)
        {
            // The lane plan is sent to the cannons once, after the lock; after that, the pattern
            // ends as soon as the first cannon stops firing.
            if (weaponLocked && hardcodedNExt)
            {
                hardcodedNExt = false;
                int cannonIndex = 0;
                foreach (var item in currentCannons)
                {
                    item.ForcePlanOfAttack(currendHCData[cannonIndex].start.position, currendHCData[cannonIndex].end.position);
                    cannonIndex++;
                }
            }
            else if (!hardcodedNExt)
            {
                if (currentCannons[0].IsFiring())
                {
                    timerr = 1;
                }
                else
                {
                    timerr = -1;
                    PlayReturnToIddle();
                }
            }
        }
        else if (state == 8)
        {
            // State 8 keeps the pattern alive one second at a time until the shield is depleted.
            if (bossChar.shieldHealth <= 0)
            {
                timerr = -1;
                PlayShieldDestruction();
                PlayReturnToIddle();
            }
            else
            {
                timerr = 1;
            }
        }
    }

    internal void SetDirtyAfterShieldHealth()
    {
        bossChar.SetDirtyAfterShieldHealth();
    }

    internal void EnableTimeToTimeRockets()
    {
            usingTimeToTimeRockets = true;
        Debug.Log("----enable random rockets");
    }

    internal void Shutdown()
    {
        // Repeated calls are ignored, so the defeat speech, achievement and mastermind notice
        // happen once.
        if(OnShutdownState)
        {
            return;
        }
        Debug.Log("--==Boss Shutdown==--");

        if(!MainPlayer.OnCarLockMode())
            MusicPlayer.instance.PlayBossHindMusic(1);
        // In car mode the non-final form plays the player car's line; otherwise a defeat line
        // plays with force, which bypasses the subtitle check.
        if(MainPlayer.instance.IsOnCarMode() && !finalform)
        {
            PlayerCar.instance.PlayYouDidIt();
        }
        else if (speechDefeat.Length > 0)
        {
            PlayAudio(speechDefeat[pelderen.Utils.Random(0, speechDefeat.Length)], "" ,true);
        }

        if(finalform)
        {
            GameDataHelper.FlagAchievCount(45);
        }
        DisableAttacks();
        OnShutdownState = true;
        // Without a mastermind the component is disabled and movement halted; with one, the boss
        // moves to the defeat route and hides briefly.
        if (mastermind == null)
        {
            enabled = false;
            haltCircularMovement = true;
        }
        else
        {
            Debug.Log("-=changing to 'defeat' waypoints=- dtime: " + tempDowntime);
            ChangeWaypoints(defeat2Waypoints);
            bossChar.shudowned = false;
            // Set after ChangeWaypoints, because that call clears hcy.
            hcy = true;
            mastermind.FlagBossDefeated();
            // UpdateControl counts this 0.25 seconds down and then leaves the hidden state;
            // meanwhile UpdateCircularMovement zeroes movement.
            tempDowntime = 0.25f;
        }

    }

    internal void SetTempDowntime()
    {
        // Hides the boss for 1.5 seconds; UpdateControl unhides it when the countdown ends.
        tempDowntime = 1.5f;
        EnterHiddenState(true);
    }

    private void PlayReturnToIddle()
    {
        //Return to iddle
        character.SetAniTrigger("ReturnToIddle");
    }

    internal void SetDamageSprite(float v)
    {
        bossChar.animator.SetFloat("DamageLevel", v);
        // While the shield is in use, the damage change does not force the idle animation.
        if (!bossChar.isUsingShield)
        {
            PlayReturnToIddle();
        }
        Debug.Log("changing boss8 sprite based on damage. Lv " + v);
        RefreshBackjets(v);
    }

    public GameObject[] footJets;
    public GameObject[] backJets;

    private void RefreshBackjets(float v)
    {
        // Level 0 shows the foot jets and hides the back jets; 1 and above swap them; levels
        // between 0 and 0.5 change nothing.
        if (v == 0)
        {
            Debug.Log("Show 0");
            foreach (var item in footJets)
            {
                item.SetActive(true);
            }
            foreach (var item in backJets)
            {
                item.SetActive(false);
            }
        }
        else if (v >= 0.5f && v < 1)
        {
            Debug.Log("Show 1");
            footJets[1].SetActive(true);
            footJets[1].SetActive(false);
            foreach (var item in backJets)
            {
                item.SetActive(false);
            }
        }
        else if (v >= 1)
        {
            Debug.Log("Show 2");
            foreach (var item in footJets)
            {
                item.SetActive(false);
            }
            foreach (var item in backJets)
            {
                item.SetActive(true);
            }
        }
    }

    public Rigidbody shieldToDrop;
    public ParticleSystem shieldBrokenExplosions;

    internal void ShowShieldBroken()
    {
        shieldToDrop.gameObject.SetActive(true);
        // Launches the dropped shield upward with a random spread, a random speed factor between
        // the shown bounds and half the wind, then destroys it after 3 seconds.
        shieldToDrop.velocity = ((Vector3.up * 0.5f + pelderen.Utils.RandomVec3(0.5f)) * pelderen.Utils.Random(3, 6)) + WindSystem.Wind() * 0.5f;

        Destroy(shieldToDrop.gameObject, 3);

        ShowRandowYellowParts(64);

        shieldBrokenExplosions.gameObject.SetActive(true);
        shieldBrokenExplosions.Play();
        // Starts the four delayed explosions that UpdateControl plays every 0.5 seconds.
        partExplosionsLeft = 4;
    }
    float shieldBrokenTime;
    int partExplosionsLeft;

    private void PlayShieldDestruction()
    {
        bossChar.PlayShieldDestruction();
    }

    internal void ShowRandowYellowParts(int v)
    {
        bossChar.ShowRandomYellowParts(v);
    }

    private void DisableAttacks()
    {
        // Every pattern change turns the random rockets off, including those enabled by
        // InitTrulyFinalAttack.
        ResetStuff();
        SetStandardWaypoints();
        // A shield that is up and still healthy is put away first: state 666 matches no attack
        // branch, and the huge timer stops the pattern from expiring on its own.
        if (bossChar.isUsingShield && bossChar.shieldHealth > 0)
        {
            character.SetAniTrigger("ShieldUnequip");
            state = 666;
            timerr = 100000000;

            bossChar.isUsingShield = false;
        }
        else
        {
            // Otherwise the next pattern waits 0.3 seconds, or 1.3 seconds if the boss has to come
            // out of hiding.
            haltTime = 0.3f;
            EnterHighState(false);
            if (bossChar.isHidden)
            {
                EnterHiddenState(false);
                haltTime += 1;
            }
            if(currentWeapon)
            {
                currentWeapon.SetTriggerDown(false);
                currentWeapon.gameObject.SetActive(false);
            }
        }
    }

    public void SetDirtyShieldOnCarChaseFix()
    {
        bossChar.SetDirtyShieldOnCarChaseFix();
    }

    internal void SelectAnotherState(int forceState = 1)
    {
        // If a healthy shield was up, DisableAttacks has just set state to 666, so the loop below
        // excludes no previous state.
        DisableAttacks();

        List<int> pos2 = new List<int>();
        // Candidates are 0 to 6, minus the current state, and minus 5 once the shield is depleted;
        // for example, state 2 with no shield leaves 0, 1, 3, 4 and 6.
        for (int i = 0; i < 7; i++)
        {
            if(i == 5)
            {
                if(bossChar.shieldHealth <= 0)
                {
                    continue;
                }
            }
            if(i != state)
            {
                pos2.Add(i);
            }
        }

        int ze = pelderen.Utils.Random(0, pos2.Count);
        state = pos2[ze];

        // The default argument is 1, so callers that pass nothing always get the single-weapon
        // pattern; only -1 keeps the random pick.
        if(forceState >= 0)
        {
            state = forceState;
        }
        timerr = pelderen.Utils.Random(2f, 5f);
        stTimerr = timerr;
        weaponLocked = false;
        weaponPrepared = false;
        Debug.Log("NEW STATE: " + state);
        if (state == 0)
        {
            PlayReturnToIddle();
        }
        else if (state == 1)
        {
            SelectWeapon(0);

        }
        else if (state == 2)
        {
            SelectWeapon(1);
            EnterHighState(true);
            // The high-position pattern ignores the random 2 to 5 second duration and always lasts
            // 3 seconds.
            timerr = 3;
        }
        else if (state == 3)
        {
            SelectWeapon(2);

        }
        else if (state == 4)
        {
            PlayReturnToIddle();
            EnterHiddenState(true);
        }
        else if (state == 5)
        {
            Debug.Log("SHOW SHIELD!");
            character.SetAniTrigger("SetShield");
            bossChar.isUsingShield = true;
        }
        else if (state == 6)
        {
            InitMultiRocketAttack();
        }
        else if (state == 7)
        {
            InitHardcodedLasers();
        }
        else if (state == 8)
        {
            character.SetAniTrigger("SetShield");
            Debug.Log("SHOW SHIELD!!!!");
            bossChar.isUsingShield = true;
        }
    }

    private void InitMultiRocketAttack()
    {
        Debug.Log("-=Init multi rockets=-");
        nextRocketTurn = 0;
        // One salvo alone, or two with a mastermind, the second being road hitters;
        // ResetMultiRocketAttack consumes one immediately.
        salvosLeft = 1;
        if (mastermind != null)
        {
            salvosLeft = 2;
        }
        ResetMultiRocketAttack();
    }

    float nextRocketTurn;

    public WeaponBase[] multiRockets;
    public WeaponBase[] multiRocketsRoadHitters;

    private int hardcodedLasersIndex;

    public HardcodedCannonsData[] hardcodedCannonsData;

    private void InitHardcodedLasers()
    {
        // All hardcoded cannons fire when usingAllLasers is set; otherwise only the one at index 1
        // does.
        if(usingAllLasers)
        {
            currentCannons = hardcodedCannons;
        }
        else
        {
            currentCannons = new AM_PhotonCannon[1];
            currentCannons[0] = hardcodedCannons[1];
        }

        List<HardcodedCannonsData> cannonsList = new List<HardcodedCannonsData>();
        // Each lane is listed twice, so the two draws can give the same lane; with 3 lanes, 5
        // entries remain after the first draw, and 1 of them repeats it.
        for (int i = 0; i < hardcodedCannonsData.Length; i++)
        {
            cannonsList.Add(hardcodedCannonsData[i]);
            cannonsList.Add(hardcodedCannonsData[i]);
        }
        var ni = pelderen.Utils.Random(0, cannonsList.Count);

        currendHCData[0] = cannonsList[ni];
        cannonsList.RemoveAt(ni);

        ni = pelderen.Utils.Random(0, cannonsList.Count);

        currendHCData[1] = cannonsList[ni]; ;
        cannonsList.RemoveAt(ni);


        hardcodedLasersIndex = pelderen.Utils.Random(0, hardcodedCannonsData.Length);
        // The boss moves along the waypoints belonging to the first cannon's lane.
        ChangeWaypoints(currendHCData[0].waypoints);

        // Re-arms the one-time plan handoff and the animation trigger for state 7.
        hardcodedNExt = true;
        weaponPrepared = false;
    }
    internal void HaltHCLasersIfNeeded()
    {
        foreach (var item in currentCannons)
        {
            if (item.IsFiring())
            {
                item.HaltAttack();
            }
        }
    }
    bool onRocketRoadHittersSalvo;
    private void ResetMultiRocketAttack(bool resalvo = false)
    {
        rocketsTurn.Clear();

        // Road hitters are used only for refills and only when a mastermind exists.
        onRocketRoadHittersSalvo = resalvo && mastermind;
        if(onRocketRoadHittersSalvo)
        {
            foreach (var item in multiRocketsRoadHitters)
            {
                rocketsTurn.Add(item);
                item.SetTriggerDown(false);
            }
        }
        else
        {
            foreach (var item in multiRockets)
            {
                rocketsTurn.Add(item);
                item.SetTriggerDown(false);
            }
        }

        salvosLeft--;
    }

    private void ResetMultiRockets()
    {
    }

    public void FlagWeaponLocked()
    {
        weaponLocked = true;
    }
    private void SelectWeapon(int v)
    {
        if(currentWeapon)
        {
            currentWeapon.SetTriggerDown(false);
            currentWeapon.gameObject.SetActive(false);
        }
        // Indexes past the end fall back to the last weapon.
        if(v >= weapons.Length)
        {
            v = weapons.Length - 1;
        }
        currentWeapon = weapons[v];
        currentWeapon.gameObject.SetActive(true);
        currentWeapon.GotEquippedBy(character);
    }

    bool weaponPrepared = false;
    bool weaponLocked = false;

    private void EnterHiddenState(bool v)
    {
        bossChar.isHidden = v;
    }

    private void EnterHighState(bool v)
    {
        bossChar.isHigh = v;
    }

    public bool haltCircularMovement = false;
    float timeToChange = 3;
    int flipstate = 1;
    public float advRatio = 1;

    int waypointIndex;
    float foxTime;

    private void UpdateCircularMovement()
    {
        if(haltCircularMovement || tempDowntime > 0)
        {
            character.SetRawInputVector(Vector3.zero);
            character.SetForceVector(Vector3.zero);
            return;
        }
        timeToChange -= Time.deltaTime;
        if (timeToChange < 0)
        {
            // Every 4 to 9 seconds the drift direction is re-rolled between forward and backward.
            timeToChange = pelderen.Utils.Random(4, 9);
            if (pelderen.Utils.Random(0, 2) == 0)
            {
                flipstate = -1;
            }
            else
            {
                flipstate = 1;
            }
        }
        // Drifts at 1.5 per second inside -2 to 2, so a full swing takes about 2.7 seconds.
        advRatio += flipstate * Time.deltaTime * 1.5f;
        advRatio = Mathf.Clamp(advRatio, -2, 2);
        if (usingLoopWaypoints)
        {
            Vector3 pos = waypointsLoop.nodes[waypointIndex].position;
            Debug.DrawLine(transform.position, pos, Color.green, 0.1f);
            Vector3 moveDir = pos - transform.position;

            // Height is handled through SetHCY with the hcy flag and the target node height,
            // because moveDir.y is zeroed below.
            bossChar.SetHCY(hcy, pos.y);
            if(finalform || usesDash)
            {
                if(dashTime > 0)
                {
                    if(!finalform)
                    {
                        // Dashes multiply the steering vector by 6, or by 10 in final form, before
                        // the common scale of 50.
                        moveDir *= 6;
                    }
                    else
                    {
                        moveDir *= 10;
                    }

                    UpdateDashTime();

                }
            }
            moveDir.y = 0;
            character.SetRawInputVector(moveDir * 50);
            float dist = Vector3.Distance(transform.position, pos);
            foxTime -= Time.deltaTime;
            // The target node advances every 0.25 seconds, whatever the distance left, and wraps
            // to 0 after the last node.
            if(foxTime < 0)
            {
                foxTime = 0.25f;
                waypointIndex++;
                if (waypointIndex >= waypointsLoop.nodes.Length)
                {
                    waypointIndex = 0;
                }
            }            
        }
        else
        {
            // The look-ahead along the route is 0.2 × advRatio, between -0.4 and 0.4, so the drift
            // sign decides which way along the nodes the target shifts.
            Vector2 newPos = waypointsLoop.GetClosestPointOnNodes(new Vector2(transform.position.x, transform.position.z), 0.2f * advRatio);
            Debug.DrawLine(transform.position, new Vector3(newPos.x, transform.position.y, newPos.y), Color.green, 0.1f);
            Vector3 moveDir = new Vector3(newPos.x, transform.position.y, newPos.y) - transform.position;
            {
                // Non-looping routes take their height from the first node.
                bossChar.SetHCY(hcy, waypointsLoop.nodes[0].position.y);
            }
            if(finalform || usesDash)
            {
                if(dashTime > 0)
                {
                    if(!finalform)
                    {
                        moveDir *= 6;
                    }
                    else
                    {
                        moveDir *= 10;
                    }

                    UpdateDashTime();

                }
            }
            moveDir.y = 0;
            character.SetRawInputVector(moveDir * 50);
        }
    }
}

/// <summary>
/// One laser lane: the start and end points passed to a cannon and the route the boss follows while
/// it fires.
/// </summary>
[System.Serializable]
public class HardcodedCannonsData
{
    public Transform start;
    public Transform end;
    public WaypointsLoop waypoints;
}
