/*
 * Runs a boss fight whose health is the pooled health of a list of attacker balls, and which ends
 * once no heart piece is alive. InitBattle starts the fight. Update then does three jobs each
 * frame: it closes the walls over wallsMovingSeconds and kills heart pieces that get within one
 * unit of them, it runs an optional enemy spawner, and it runs a state machine. That state machine
 * waits, then alternates between volleys of eye shots from the balls and sequences of column
 * slashes from rows of weapons. healthRatio, refreshed by UpdateHealth, scales wait times, shot
 * spacing and attack sizes. Heart-piece deaths arrive through OnHeartPieceDestroyied, which checks
 * for the end of the fight after a delay.
 */
using System.Collections.Generic;
using UnityEngine;
using pelderen;

public class PillarBoss : MonoBehaviour {
    public GameObject[] enemyToSpawn;
    public ParticleSystem[] particles;
    public Transform[] spawnPoints;
    public bool dropBeacons = false;
    public CharacterZero[] heartPieces;
    /// <summary>
    /// Source of both the boss's health and the eye-shot attackers; dead or destroyed entries are
    /// removed from it permanently when an eye-shot volley starts.
    /// </summary>
    public List<Boss4GoreBallHostile> attackerBalls;
    public ForceField[] forceFields;
    public Transform[] walls;
    public Transform[] wallsStartPos;
    public Transform[] wallsEndPos;
    public HazardEletricFloor[] wallEletricColliders;
    public bool triggered = false;
    public GameObject soundAwake;
    public GameObject soundDead;
    public FMODUnity.EventReference soundAttackSword;
    public FMODUnity.EventReference soundAttackLaser;
    public FMODUnity.EventReference soundEyeExplode;
    public CharacterZero bossCharRef;


    private float currHealth = 0f;
    private List<CharacterZero> currentSpawns = new List<CharacterZero>();
    /// <summary>
    /// Countdown to the next spawner check: the first check comes after 2 s, later ones every 3 s.
    /// </summary>
    private float fuk = 2f;
	private float maxHealth = 1f;
	private float healthRatio = 1f;
	private float timer = 0f;
    /// <summary>
    /// Seconds left in the wall close. wallsMovingSecondsStrt keeps the starting amount so that
    /// their ratio falls from 1 toward 0.
    /// </summary>
    public float wallsMovingSeconds = 120f;
    public float wallsMovingSecondsStrt = 120f;
    /// <summary>
    /// State codes: stWait counts down to the next attack, stEyeShots fires queued balls and
    /// stColumnFire walks a weapon sequence. 0 is the value before InitBattle.
    /// </summary>
    private int state = 0;
    private int stWait = 1;
    private int stEyeShots = 2;
    private int stColumnFire = 3;
    private bool wallsMoving = false;

    public WeaponBase[] sequenceHori;
    public WeaponBase[] sequenceVert;
    public WeaponBase[] sequenceDiag;
    private WeaponBase[] currentSequence = null;
    private int seqIndex = 0;
    private int seqLeft = 0;
    /// <summary>
    /// State of the previous attack, or 0 before the first one, so that attacks can alternate.
    /// </summary>
    private int lastAttack = 0; 
    private float checkTimer = 0.2f;
    private int seqDir = 1;
    /// <summary>
    /// Column shots wait this many times the normal fire interval.
    /// </summary>
    private float extraShootTimeIntervalRatio = 2.25f;
    private List<Boss4GoreBallHostile> ballsToFire = new List<Boss4GoreBallHostile>();
    /// <summary>
    /// A boss already flagged triggered starts at once; otherwise the heart pieces stay invincible
    /// until InitBattle.
    /// </summary>
    void Start() {
		if(triggered) InitBattle();
		else SetBallsInv(true);
    }
	private void SetBallsInv(bool setIt){
        foreach (CharacterZero b in heartPieces) {
            if(b) b.SetInvencibility(setIt);
        }
	}

    public void InitBattle() {
        triggered = true;
		SetBallsInv(false);
        soundAwake.SetActive(true);
        // Captures the full wall duration so that Update's ratio starts near 1.
        wallsMovingSecondsStrt = wallsMovingSeconds;
        InGameHud.instance.ShowBossBar(bossCharRef);
        foreach (ForceField f in forceFields) {
            if (f) f.b4Triggered = true;
        }
        // maxHealth is summed from the balls' healthMax only here; every later ratio divides by
        // this total.
        maxHealth = 0f;
        foreach(Boss4GoreBallHostile b in attackerBalls){
            maxHealth += b.healthMax;
        }
        bossCharRef.healthMax = maxHealth;
		UpdateHealth();
        // The fight opens with a wait before the first attack.
        InitStatePrepareFire();
        wallsMoving = true;

        foreach (ParticleSystem ps in particles) {
            ps.Play();
        }
    }
    public void OnHeartDamage(){
		UpdateHealth();
    }
    private void UpdateHealth() {
        // Sums healthCurrent of living balls only, so a dead ball drops out entirely. For example,
        // two balls of max 50, one at 20 and one dead, give currHealth 20 and healthRatio 0.2. The
        // boss bar reads the total through bossCharRef.
        currHealth = 0f;
        foreach(Boss4GoreBallHostile b in attackerBalls){
            if (b) {
                if (b.IsAlive()) {
                    currHealth += b.healthCurrent;
                }
            }
        }
		healthRatio = currHealth / maxHealth;
        bossCharRef.healthCurrent = currHealth;
        Debug.Log("healthratio: " + healthRatio + " curr health: " + currHealth);
	}
    public void OnHeartPieceDestroyied(){
		// Each call schedules its own check 0.5 s later instead of counting at once.
		Invoke("LateHeartCheck", 0.5f);
	}
	public void LateHeartCheck() {
        int numHearts = 0;
        foreach (CharacterZero b in heartPieces) {
            if (b) {
                if (b.IsAlive()) {
                    numHearts++;
                }
            }
        }
        Debug.Log("num hearts: " + numHearts);
        // The fight ends when no heart piece is alive, whatever ball health remains; otherwise
        // health is refreshed.
        if (numHearts <= 0) {
            this.BossEnded();
        } else {
            this.UpdateHealth();
            if (currHealth < 0f) {
                this.BossEnded();
                Debug.Log("THAT condition. numhearts: " + numHearts);
            }
        }
    }
    private void BossEnded() {
        soundDead.SetActive(true);
        bossCharRef.SetInvencibility(false);

        Debug.Log("boss fcker ended!");
        foreach(ForceField f in forceFields){
            if(f)f.DisableForceField();
        }
        // Health is set to -1, then the 666 damage is applied to bossCharRef, which was made
        // vulnerable just above.
        bossCharRef.healthCurrent = -1;
        bossCharRef.DoDamage(666, bossCharRef.transform.position, CharacterZero.DamageType.Standard, Vector3.up);
        InGameHud.instance.KillBossBar();
        // Clearing triggered makes Update return early, which halts attacks, wall movement and the
        // spawner.
        triggered = false;
        StopWalls();
        MainPlayer.instance.ShowBossKillCam();
        MusicPlayer.instance.PlayBossMusicEnd();
    }
    private void InitStatePrepareFire() {
        state = stWait;
        // Wait before the next attack: 0.5 s at full health, down to 0.25 s at zero.
        timer = 0.25f + (healthRatio * (0.25f));
    }

    void Update() {
        if (!triggered) return;
        wallsMovingSeconds -= Time.deltaTime;
        checkTimer -= Time.deltaTime;
        // Every 0.25 s, any heart piece within one unit inside either wall takes more than its max
        // health as damage. walls[1] bounds the low x side and walls[0] the high x side.
        if (checkTimer < 0f) {
            checkTimer = 0.25f;
            foreach(CharacterZero c in heartPieces){
                if (c) {
                    if ((c.transform.position.x - 1f < walls[1].transform.position.x) || (c.transform.position.x > walls[0].transform.position.x-1f)) {
                        c.DoDamage(c.healthMax+1f, c.transform.position, CharacterZero.DamageType.Standard, Vector3.up);
                    }
                }
            }
        }
        // Remaining fraction of wall time. It falls from 1 and goes negative once time runs out;
        // Lerp clamps t, so the walls then stay at their end poses.
        float screenShake = wallsMovingSeconds / wallsMovingSecondsStrt;

        // StopWalls stops the particles and the electric floors; the wall poses are still written
        // every frame from the ratio.
        if (wallsMoving && screenShake >= 1f) {
            StopWalls();
        }
        for (int i = 0; i < walls.Length; i++) {
            walls[i].transform.position = Vector3.Lerp(wallsStartPos[i].position, wallsEndPos[i].position, 1f-screenShake);
            walls[i].transform.rotation = Quaternion.Lerp(wallsStartPos[i].rotation, wallsEndPos[i].rotation, 1f - screenShake);
        }
        if (dropBeacons) UpdateBeaconsDrop();
        timer -= Time.deltaTime;
        // Each state acts only after timer runs out. The eye-shot and column states re-arm timer
        // after every shot and go back to waiting when their queue or count is empty.
        if (state == stWait) {
            if (timer < 0f) {
                InitStateAttack();
            }
        }
        else if (state == stEyeShots) {
            if (timer < 0f) {
                if (ballsToFire.Count > 0) {
                    DoBallFire();
                }
                else {
                    this.InitStatePrepareFire();
                }
			}
        }
        else if (state == stColumnFire) {
            if (timer < 0f) {
                if (seqLeft > 0) {
                    DoColumnFire();
                }
                else {
                    this.InitStatePrepareFire();
                }
            }
        }
    }

    private void StopWalls() {
        wallsMoving = false;
        foreach (ParticleSystem ps in particles) {
            ps.Stop();
        }
        foreach(HazardEletricFloor af in wallEletricColliders) {
            af.DisableNow();
        }
    }

    private void DoBallFire() {
        Debug.Log("attack pillar with " + ballsToFire.Count);
        // Takes the head of the queue. The entry is removed even if its ball was destroyed, so a
        // dead entry costs one interval without a shot.
        Boss4GoreBallHostile b = ballsToFire[0];
        if (b) {
            b.AttackNow();
            AudioManager.instance.PlayAudio(soundAttackLaser, b.transform);
        } 
        ballsToFire.RemoveAt(0);
        timer = GetTimeToFireInterval();
    }
    private void DoColumnFire() {
        // Reads the current weapon, then steps seqIndex by seqDir with wrap-around. With five
        // weapons, 4 stepping +1 becomes 0 and 0 stepping -1 becomes 4.
        WeaponBase wp = currentSequence[seqIndex];
        seqIndex += seqDir;
        if (seqIndex >= currentSequence.Length) seqIndex = 0;
        else if(seqIndex<0) seqIndex = currentSequence.Length - 1;
        if (wp) {
            wp.DoShoot(false);
            AudioManager.instance.PlayAudio(soundAttackSword, wp.transform);
        }
        seqLeft--;
        // Column shots are spaced 2.25 times the fire interval, for example 1.6875 s at full
        // health.
        timer = GetTimeToFireInterval()*extraShootTimeIntervalRatio;
    }

    private void InitStateAttack() {
        // The first attack is a coin flip; after that, lastAttack forces a switch, so eye shots
        // and slashes alternate.
        bool eyeshots = Utils.headOrTails();
        if (this.lastAttack != 0) {
            eyeshots = this.lastAttack != stEyeShots;
        }
        Debug.Log("sort eyeshots: " + eyeshots);
        if (eyeshots) {
            this.InitAttackEyeShots();
        }
        else {
            this.InitSlashesAttack();
        }
        // state now holds the attack chosen above.
        this.lastAttack = this.state;
    }

    private void InitSlashesAttack() {
        timer = GetTimeToFireInterval();
        state = stColumnFire;
        // 0 picks horizontal, 1 picks vertical, and any other value picks diagonal.
        float rnd = Utils.Random(0, 3);
        if (rnd == 0) {
            currentSequence = sequenceHori;
        }else if (rnd == 1) {
            currentSequence = sequenceVert;
        }
        else {
            currentSequence = sequenceDiag;
        }
        seqDir = Utils.headOrTails() ? -1 : 1;
        seqIndex = Utils.Random(0, currentSequence.Length);
        // The number of slashes grows as health falls: 3 at full health, 6 at half, 9 at zero.
        seqLeft = Mathf.CeilToInt(3f + (1f-healthRatio)*6f);
    }
    private void InitAttackEyeShots() {
        // Walks backward so that RemoveAt does not skip entries.
        for (int i = attackerBalls.Count-1; i >=0; i--) {
            if (attackerBalls[i]) {
                if (!attackerBalls[i].IsAlive()) {
                    attackerBalls.RemoveAt(i);
                }
            }
            else {
                attackerBalls.RemoveAt(i);
            }
        }
        ballsToFire.Clear();
        List<Boss4GoreBallHostile> auxList = new List<Boss4GoreBallHostile>();
        foreach (Boss4GoreBallHostile b in attackerBalls) {
            if (b) {
                auxList.Add(b);
            }
        }
        // Volley size is 10 at full health and 8 at half, capped by the number of live balls.
        int maxBallsToFireThisTime = 6+Mathf.RoundToInt(this.healthRatio*4f);
        maxBallsToFireThisTime = Mathf.Clamp(maxBallsToFireThisTime, 0, auxList.Count);
        // Draws without replacement, so no ball fires twice in one volley.
        for(int i = 0; i < maxBallsToFireThisTime; i++) {
            int rndIndex = Utils.Random(0, auxList.Count);
            ballsToFire.Add(auxList[rndIndex]);
            auxList.RemoveAt(rndIndex);
        }
        timer = GetTimeToFireInterval();
        state = stEyeShots;
        Debug.Log("init attack pillar with " + auxList.Count);
    }

    private float GetTimeToFireInterval() {
        // Shot spacing: 0.75 s at full health, 0.5 s at half, 0.25 s at zero.
        return 0.25f + healthRatio * 0.5f;
    }
    private void UpdateBeaconsDrop(){
        fuk -= Time.deltaTime;
        if(fuk < 0f) {
            fuk = 3f;
            // Dead or destroyed spawns are pruned only once three are tracked. One new spawn is
            // added per check whenever fewer than three remain.
            if (currentSpawns.Count >= 3) {
                for(int i = currentSpawns.Count-1; i>=0; i--) {
                    if (currentSpawns[i]) {
                        if (!currentSpawns[i].IsAlive()) {
                            currentSpawns.RemoveAt(i);
                        }
                    }else {
                        currentSpawns.RemoveAt(i);
                    }
                }
            }
            if (currentSpawns.Count < 3) {
                this.CreateNewSpawn();

            }
        }
    }
    private void CreateNewSpawn() {
        Transform t = spawnPoints[0];
        // Uses the first spawn point and the first prefab, placing the enemy 3 units ahead of the
        // point.
        GameObject spawn = Instantiate(enemyToSpawn[0].gameObject, t.transform.position + t.transform.forward*3f, t.transform.rotation);
        currentSpawns.Add(spawn.GetComponent<CharacterZero>());
    }
}
