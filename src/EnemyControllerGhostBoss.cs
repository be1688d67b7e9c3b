/*
 * Runs a two-phase ghost boss fight, driven by the shared fimer countdown and the zeroph teleport
 * state. A teleport goes exiting, then a move to spawnPoints[spawnIndex], then entering, then
 * visible, and each step waits for fimer to go negative. In phase 0 the visible boss fires groups
 * of forced attacks with rests between them, and teleports away if the player comes within
 * minPlayerDistanteToTeleport. Once the player holds the fatality pickup, phase 1 hides the boss
 * and equips the player's flashlight. A second later the boss becomes fatality-able at the spawn
 * point farthest from the player, where it attacks and melees at close range.
 */
using UnityEngine;

public class EnemyControllerGhostBoss : EnemyController {
    private CharacterGhostBoss chargboss;
    public Transform[] spawnPoints;
    public ParticleSystem swordsEffect;
    public TeleportState zeroph;
    /// <summary>
    /// The first hostile turn plays the intro in place; later turns restart through
    /// RestartAwayFromPlayer.
    /// </summary>
    bool firstAttack = false;
    /// <summary>
    /// While visible, this paces attacks; otherwise it times the current teleport step.
    /// </summary>
    public float fimer = 0f;
    public float minPlayerDistanteToTeleport = 8f;
    bool afterFatalityLock = false;
    /// <summary>
    /// Cooldown after a melee push. MeleeIfPossible sets it to 2 s, and UpdateStateHostile drains
    /// it every frame.
    /// </summary>
    float meleeTimeout = 0f;
    public int currentPhase = -1;
    int attacksMax = 9;
    /// <summary>
    /// Ticks left before phase 0 rests; it is refilled from attacksMax.
    /// </summary>
    int attacksZLeft = 9;
    bool bt = false;
    bool onRestState = false;
    public GameObject cameraPanTrigger;
    int spawnIndex = 0;



    public override void StartController() {
        base.StartController();
        chargboss = base.character as CharacterGhostBoss;
        chargboss.EnableGhostSetup(true);
        if (cameraPanTrigger) {
            cameraPanTrigger.SetActive(false);
        }
        attacksZLeft = attacksMax;
        var r = GetComponent<RicocheteableObject>();
        if (r) {
            r.RicochetMade += RicochetHappened;
        }
    }

    private void RicochetHappened() {
        Debug.Log("play ricochet!!!!");
    }

    internal override void InitHostileState() {
        base.InitHostileState();
        InGameHud.instance.ShowBossBar(base.character, true);
        if (!firstAttack) {
            firstAttack = true;
            BossIntro(true);
            return;
        }
        // Passing false makes TeleportAwayFrom pick the spawn point nearest the player.
        RestartAwayFromPlayer(false);
       
    }

    void ShowTeleportIn() {
        PlayTeleportExit(false);
        zeroph = TeleportState.entering;
        fimer = 0.5f;
    }
    public void LateTIN() {
        chargboss.SetReact();
    }

    void InitPhaseZeroStance() {
        zeroph = TeleportState.visible;
        chargboss.EnableGhostSetup(false);
    }

    internal override void UpdateStateHostile() {
        meleeTimeout -= Time.deltaTime;
        if (OnAmbushJump()) {
            return;
        }
        if (!chargboss.IsAlive() || chargboss.IsOnStagger() || !chargboss.IsAvailableToFight()) {
            return;
        }
        fimer -= Time.deltaTime;
        // Consumed on the first update after FlagAfterFatality. It teleports the boss to the spawn
        // point farthest from the player and returns it to phase 0.
        if (afterFatalityLock) {
            afterFatalityLock = false;
            RestartAwayFromPlayer(true);
        }
        if (currentPhase == 0) {
            UpdateTeleportingProcedures();
            UpdatePhaseZero();
            return;
        }
        if (currentPhase == 1) {
            UpdateTeleportingProcedures();
            UpdatePhaseOne();
        }
    }

    internal void FlagAfterFatality() {
        afterFatalityLock = true;
    }

    void UpdatePhaseOne() {
        if (zeroph == TeleportState.visible) {

            UpdateAttacks();
            MeleeIfPossible();
        }
    }

    void MeleeIfPossible() {
        if (meleeTimeout > 0f) {
            return;
        }
        if (character.IsOnStagger()) {
            return;
        }
        if (currentTarget) {
            // Within 2 units of the target, it deals 1 push damage, knocks the target back with
            // force 10 along the offset, and starts a 2 s cooldown.
            var mdist = currentTarget.GetCenterPos() - character.GetCenterPos();
            if (mdist.magnitude < 2f) {
                currentTarget.DoDamage(1f, character.GetCenterPos(), CharacterZero.DamageType.Push, mdist, character as CharacterZero);
                currentTarget.AddForceVector(mdist.normalized * 10f);
                meleeTimeout = 2f;
            }
        }
    }

    private void UpdateAttacks(bool slower = false) {
        if (fimer < 0f) {
            fimer = 0.45f;
            if (slower) {
                fimer = 4f;
            }
            if (TargetIsAvailable()) {
                character.AimAt(currentTarget.GetCenterPos());
            }
            character.ForceAttack();
            swordsEffect.Play();
        }
    }

    public void ForceFakeAttack() {
        chargboss.ForceFakeAttack();
        swordsEffect.Play();
    }

    public void ForceAttack() {
        character.ForceAttack();
        swordsEffect.Play();
    }
    private void UpdateAttacksZero() {
        if (fimer < 0f) {
            // The counter drops before checking. With attacksMax 9, ticks 1 to 8 attack, and tick
            // 9 rests for 2.5 s and refills the counter.
            attacksZLeft--;
            fimer = 0.45f;
            if (attacksZLeft <= 0) {
                fimer = 2.5f;
                attacksZLeft = attacksMax;
                onRestState = true;
                return;
            }
            onRestState = false;
            if (TargetIsAvailable()) {
                character.AimAt(currentTarget.GetCenterPos());
            }
            // In the tutorial phase the boss still aims each tick but does not attack.
            if (!chargboss.tutPhase) {
                character.ForceAttack();
                swordsEffect.Play();
            }
        }
    }
    void RestartAwayFromPlayer(bool awayFrom = true) {
        swordsEffect.Stop();
        TeleportAwayFrom(MainPlayer.instance.transform.position, false, true, awayFrom);
        InitPhaseZero();
        // Overrides the 1 s exit delay set by TeleportAwayFrom, so the move to the spawn point
        // happens on the next update.
        fimer = -6f;
    }

    public void PlayTeleport(bool teleportIn) {
        PlayTeleportExit(!teleportIn);
    }
    void BossIntro(bool awayFrom = true) {
        swordsEffect.Stop();
        PlayTeleportExit(false);
        chargboss.EnableGhostSetup(true);
        InitPhaseZero();
        zeroph = TeleportState.entering;
        // The intro reappears in place: the boss stays in the entering state for 3 s before
        // becoming visible.
        fimer = 3f;
       
    }
    void UpdatePhaseZero() {
        if (zeroph == TeleportState.visible) {
            if (MainPlayer.instance.HasFatalityPickup()) {
                InitPhaseOne();
            }
            else {
                // A close player makes the boss teleport to the farthest spawn point instead of
                // attacking.
                if (Vector3.Distance(transform.position, MainPlayer.instance.transform.position) < minPlayerDistanteToTeleport) {
                    TeleportAwayFrom(MainPlayer.instance.transform.position);
                }
                else {
                    UpdateAttacksZero();
                }
            }
        }
    }
    void UpdateTeleportingProcedures() {
        if (zeroph != TeleportState.visible) {
            if (zeroph == TeleportState.exiting) {
                if (fimer < 0f) {
                    // In phase 1, the exiting step does not move the boss itself. The
                    // PlayerSteppedOnTrigger call scheduled by InitPhaseOne does it.
                    if (currentPhase != 1) {
                        TeleportToSetSpawnPoint();
                    }
                }
            } else if (zeroph == TeleportState.entering) {
                if (fimer < 0f) {
                    InitPhaseZeroStance();
                }
            }
        }
    }
    internal override void FlagFatalityMade() {
        chargboss.FlagFatalityMade();
    }

    void TeleportToSetSpawnPoint() {
        chargboss.SetPosition(spawnPoints[spawnIndex].position);
        ShowTeleportIn();
    }

    void InitPhaseZero() {
        chargboss.SetFatalityAble(false);    
        currentPhase = 0;
    }

    void InitPhaseOne() {
        swordsEffect.Stop();
        currentPhase = 1;
        PlayTeleportExit(true);
        zeroph = TeleportState.exiting;
        chargboss.EnableGhostSetup(true);
        MainPlayer.instance.GetComponent<PlayerControl>().EquipFlashlight(true, 1);
        // Invoke finds the method by this string. After 1 s, the boss becomes fatality-able and
        // appears at the spawn point farthest from the player.
        Invoke("PlayerSteppedOnTrigger", 1f);
    }

    private void PlayTeleportExit(bool v) {
        if (!chargboss) {
            chargboss = base.character as CharacterGhostBoss;
        }
        if (v) {
            chargboss.SetAniTrigger("SetCrouch");
            return;
        }
        chargboss.SetAniTrigger("SetReact",false);
    }

    public void PlayerSteppedOnTrigger() {
        chargboss.SetFatalityAble(true);
        // Only sets spawnIndex to the farthest point. The following call moves the boss there at
        // once and starts the 0.5 s entering step.
        TeleportAwayFrom(MainPlayer.instance.transform.position, false, true, true);
        TeleportToSetSpawnPoint();
    }

    /// <summary>
    /// Chooses the spawn point farthest from, or nearest to, the position and stores it in
    /// spawnIndex. For example, at distances 5, 12 and 3 with awayFrom, it picks index 1. When the
    /// player is teleported too, the player goes to index 1 if the boss got index 0, and to index 0
    /// otherwise. That needs at least two spawn points.
    /// </summary>
    void TeleportAwayFrom(Vector3 position, bool teleportPlayerToo = false, bool skipAnimations = false, bool awayFrom = true) {
       
        swordsEffect.Stop();
        float lasta = 0f;
        if(!awayFrom) {
            lasta = 666f;
        }
        int backupIndex = 0;
        int backupOtherIndex = 0;
        for (int i = 0; i < spawnPoints.Length; ++i) {
            var a = Vector3.Distance(position, spawnPoints[i].transform.position);
            if ((awayFrom && a > lasta) || (!awayFrom && a < lasta)) {
                lasta = a;
                backupIndex = i;
                if(backupIndex == 0) {
                    backupOtherIndex = 1;
                }
                else {
                    backupOtherIndex = 0;
                }
            }
        }
        if (teleportPlayerToo) {
            MainPlayer.instance.SetPosition(spawnPoints[backupOtherIndex].position);
            MainPlayer.instance.LookAt(spawnPoints[backupIndex].position);
        }
        spawnIndex = backupIndex;
        if (!skipAnimations) {
            chargboss.SetAniTrigger("SetCrouch");
        }
        chargboss.EnableGhostSetup(true);
        zeroph = TeleportState.exiting;
        // The boss stays in the exiting state for 1 s before UpdateTeleportingProcedures moves it.
        fimer = 1f;
        Debug.Log("hide ghost!");
    }

    
    public enum TeleportState {
        visible,invisible,exiting, entering
    }
}
