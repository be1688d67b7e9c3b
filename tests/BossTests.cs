/*
 * Boss fights are built in code and played frame by frame. Builder methods make each boss and its
 * parts inside Host.Build, and the tests then deal damage with Hit, advance frames and check the
 * boss life bar, the boss's finish mode, the fatality through Finish, and the counters saved in
 * pan.PlayerPrefs. Every test calls Arena first, because it builds the game master whose
 * BossLifeBar the tests read, along with the player (MainPlayer.instance) that Hit credits and
 * that the bosses are set to target.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BossTests : World
{
    // The stage around a boss: the game master with the HUD, the music player, a floor and the player.
    static BossLifeBar Arena()
    {
        // The bar is filled inside the build callback once BuildGameMaster has made the HUD, so
        // the returned bar is the one that game master shows.
        BossLifeBar bar = null;
        Host.Build(() =>
        {
            Scenes.BuildGameMaster();
            bar = Object.FindObjectOfType<BossLifeBar>();
            MusicPlayer music = Node("MusicPlayer").AddComponent<MusicPlayer>();
            // Eleven track helpers are made, each on its own child, so track indexes 0 to 10 each
            // have an entry.
            music.musicTracks = new MusicHelper[11];
            for (int i = 0; i < music.musicTracks.Length; i++)
            {
                music.musicTracks[i] = Node("Track" + i, music.transform).AddComponent<MusicHelper>();
            }
            GameObject floor = Node("Floor");
            // A box 1 tall centred at y = -0.5 puts the floor's top at y = 0, where the player is
            // placed.
            floor.AddComponent<BoxCollider>().size = new Vector3(40f, 1f, 40f);
            floor.transform.position = new Vector3(0f, -0.5f, 0f);
            Scenes.BuildPlayer(new Vector3(0f, 0f, -6f));
        });
        // Two frames let the new objects run their first updates before any test reads them.
        Frames(2);
        return bar;
    }

    /// <summary>
    /// Damage is credited to the player as attacker. The point matters, because the drone and hydra
    /// tests aim at a part or a head by its position.
    /// </summary>
    static void Hit(CharacterZero target, float damage, Vector3 at)
    {
        target.DoDamage(damage, at, CharacterZero.DamageType.Standard, Vector3.forward, MainPlayer.instance);
    }

    /// <summary>
    /// Counts the bar's enabled segments. It gives 10 at full health, and 7 for the 300-health
    /// zombie boss after 90 damage leaves 210 of 300.
    /// </summary>
    static int Lit(BossLifeBar bar)
    {
        return System.Array.FindAll(bar.bars, b => b.enabled).Length;
    }

    // The player's finishing move on a finishable enemy: with a pickup it runs on the fatality animator's timing,
    // without one it ends as its weapon animation's event does.
    static void Finish(EnemyController victim)
    {
        // The pickup state is read before InitFatalityMode starts the move, so the branch below
        // follows the state the move began with.
        bool withPickup = MainPlayer.instance.HasFatalityPickup();
        MainPlayer.instance.InitFatalityMode(victim);
        Frames(30);
        if (!withPickup)
        {
            // In the case without a pickup, the move is ended by hand after 30 frames; both cases
            // then get 60 more frames, 90 in all.
            MainPlayer.instance.ForceFatalityEnd();
        }
        Frames(60);
    }

    [Fact]
    public void BeatenBossIsFinishedByTheFatalityKickAndBreaksTheBar()
    {
        BossLifeBar bar = Arena();
        // The boss is made in a second build after Arena: 300 health at z = 6, twelve units ahead
        // of the player at z = -6.
        CharacterZombieBoss boss = null;
        Host.Build(() =>
        {
            boss = Scenes.BuildZombieBoss(new Vector3(0f, 0f, 6f), 300f);
        });
        EnemyController control = boss.GetComponent<EnemyController>();
        int defeats = 0, kicks = 0;
        boss.onBossDefeat.AddListener(() => defeats++);
        boss.onBossFinalKick.AddListener(() => kicks++);
        // This is set before the fight, because the FINISH timer text checked below is expected
        // with it turned on.
        GameDataHelper.i.showFinishTextOnBosses = true;
        Frames(2);
        // With the player as its target, the boss gets 60 frames to open the fight and raise the
        // bar.
        control.SetExplicitTarget(MainPlayer.instance);
        Frames(60);
        Assert.True(bar.gameObject.activeSelf);
        // EndsWith is used so that any prefix the bar puts before the name still passes.
        Assert.EndsWith("ZOMBIE BOSS", bar.bossName.text);
        Assert.Equal(10, Lit(bar));
        Hit(boss, 90f, boss.transform.position);
        Frames(2);
        Assert.Equal(7, Lit(bar));
        // Hits of 90 repeat one frame apart until finish mode starts. The boss stays alive, so a
        // beaten boss is held for its finish instead of dying from damage.
        while (!boss.OnFinishMode())
        {
            Hit(boss, 90f, boss.transform.position);
            Frames(1);
        }
        Assert.True(boss.IsAlive());
        Assert.Equal(1, defeats);
        Assert.True(bar.OnFinishHimMode());
        // The fatality is closed when finish mode starts and open 90 frames later.
        Assert.False(boss.IsAvailableForFatality());
        Frames(90);
        Assert.True(boss.IsAvailableForFatality());
        Assert.Equal("FINISH", boss.timerText.text);
        // Precision 1 rounds both values to one decimal place, so x must round to 4.0; the boss
        // was built at x = 0 and has moved sideways.
        Assert.Equal(4f, boss.transform.position.x, 1);
        SpriteRenderer sprite = boss.billboardRef.GetComponent<SpriteRenderer>();
        int redFrames = 0;
        // The sprite's green channel is below 1 (tinted) on 10 to 20 of these 30 frames, so the
        // sprite blinks instead of staying tinted or plain.
        for (int i = 0; i < 30; i++)
        {
            Frames(1);
            redFrames += sprite.color.g < 1f ? 1 : 0;
        }
        Assert.InRange(redFrames, 10, 20);
        Finish(control);
        Assert.Equal(1, kicks);
        Assert.False(boss.IsAlive());
        Assert.Equal(0, Lit(bar));
        Assert.True(MainPlayer.instance.isInvincible);
        Assert.Equal(1, pan.PlayerPrefs.GetInt("ACHIEV_39", 0));
        // The bar's break animation ends by hiding it.
        Frames(60);
        Assert.False(bar.gameObject.activeSelf);
    }

    // A kill zone ends a boss at once even after it has lost some health: it is left beaten for its finish.
    [Fact]
    public void WoundedBossIsBeatenAtOnceInAKillZone()
    {
        Arena();
        CharacterZombieBoss boss = null;
        Host.Build(() =>
        {
            boss = Scenes.BuildZombieBoss(new Vector3(0f, 0f, 6f), 300f);
        });
        Frames(2);
        // 90 of 300 leaves 210, which is a wound and not a beating, so finish mode is still off
        // before the zone appears.
        Hit(boss, 90f, boss.transform.position);
        Frames(2);
        Assert.False(boss.OnFinishMode());
        Host.Build(() =>
        {
            // A 4-unit trigger cube with a DamageTrigger is placed on the boss's position after
            // the hit, so the zone finds a boss that is already wounded.
            GameObject zone = Node("KillZone");
            zone.transform.position = boss.transform.position;
            BoxCollider box = zone.AddComponent<BoxCollider>();
            box.isTrigger = true;
            box.size = new Vector3(4f, 4f, 4f);
            zone.AddComponent<DamageTrigger>();
        });
        // Two frames let the trigger overlap register before the check.
        Frames(2);
        Assert.True(boss.OnFinishMode());
    }

    /// <summary>
    /// With a null parent the node is a root, so x is a world position. The sniper spots, ghost
    /// spawn points and waypoints rely on this.
    /// </summary>
    static Transform At(Transform parent, string name, float x)
    {
        Transform t = Node(name, parent).transform;
        t.localPosition = new Vector3(x, 0f, 0f);
        return t;
    }

    /// <summary>
    /// One empty sprite (no texture, a zero rect, its pivot at zero, 100 pixels per unit) gives the
    /// animated sprite component a frame to hold.
    /// </summary>
    static ZLSprite43 Sprites(Transform parent, string name, float x)
    {
        GameObject go = At(parent, name, x).gameObject;
        go.AddComponent<SpriteRenderer>();
        ZLSprite43 sprites = go.AddComponent<ZLSprite43>();
        sprites.sprites = new[] { Sprite.Create(null, new Rect(), Vector2.zero, 100f) };
        return sprites;
    }

    /// <summary>
    /// Adds the character type to a new sprite node and sets only its current health.
    /// </summary>
    static T Ball<T>(Transform parent, string name, float x, float health) where T : CharacterZero
    {
        T ball = Sprites(parent, name, x).gameObject.AddComponent<T>();
        ball.healthCurrent = health;
        return ball;
    }

    // The pillar boss's room: heart pieces and gore balls on the pillar, closing walls, force fields, and
    // the character that names the boss bar.
    static PillarBoss Pillar(float wallSeconds)
    {
        PillarBoss pillar = null;
        Host.Build(() =>
        {
            pillar = Node("PillarBoss").AddComponent<PillarBoss>();
            Transform t = pillar.transform;
            pillar.bossCharRef = Node("Boss4", t).AddComponent<CharacterZero>();
            pillar.soundAwake = Node("SoundAwake", t);
            pillar.soundDead = Node("SoundDead", t);
            pillar.soundAwake.SetActive(false);
            pillar.soundDead.SetActive(false);
            // These are the seconds the walls take to close. The pillar test passes 2 to let them
            // close during the fight and 120 to keep them far off.
            pillar.wallsMovingSeconds = wallSeconds;
            // The walls start at x = 10 and -10 and end at 0.5 and -0.5.
            pillar.walls = new[] { At(t, "WallR", 10f), At(t, "WallL", -10f) };
            pillar.wallsStartPos = new[] { At(t, "WallRStart", 10f), At(t, "WallLStart", -10f) };
            pillar.wallsEndPos = new[] { At(t, "WallREnd", 0.5f), At(t, "WallLEnd", -0.5f) };
            // Only the right wall carries the electric hazard.
            pillar.wallEletricColliders = new[] { Node("WallHazard", pillar.walls[0]).AddComponent<HazardEletricFloor>() };
            pillar.forceFields = new[] { Node("ForceField", t).AddComponent<ForceField>() };
            WeaponBase gun = Scenes.BuildGun("PillarGun", true, 99, 0f).GetComponent<WeaponBase>();
            gun.transform.SetParent(t, false);
            // All three attack sequences share one array that holds the same gun three times.
            pillar.sequenceHori = pillar.sequenceVert = pillar.sequenceDiag = new[] { gun, gun, gun };
            GameObject blast = Node("Explosion");
            blast.SetActive(false);
            pillar.heartPieces = new CharacterZero[2];
            for (int i = 0; i < 2; i++)
            {
                MeatBall heart = Ball<MeatBall>(t, "Heart" + i, 0f, 5f);
                heart.explosionRef = blast;
                // The listener is bound by name: the string names the PillarBoss method that the
                // heart's kill event calls.
                heart.onKilledEvent.AddPersistentListener(pillar, "OnHeartPieceDestroyied");
                pillar.heartPieces[i] = heart;
            }
            for (int i = 0; i < 3; i++)
            {
                // Three gore balls sit at local x = -1, 0 and 1, each with 10 health and a
                // 1-health meat ball child, and each reports damage to the pillar's OnHeartDamage.
                Boss4GoreBallHostile ball = Ball<Boss4GoreBallHostile>(t, "GoreBall" + i, i - 1f, 10f);
                ball.meatBallRef = Ball<MeatBall>(ball.transform, "Meat", 0f, 1f);
                ball.fullExplosionEffect = blast;
                ball.weapons = new[] { gun };
                ball.onDamageEvent.AddPersistentListener(pillar, "OnHeartDamage");
                pillar.attackerBalls.Add(ball);
            }
        });
        Frames(2);
        return pillar;
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void PillarBossEndsWhenItsHeartsDie(bool crushedByWalls)
    {
        BossLifeBar bar = Arena();
        // 2 seconds against 120: only the short setting can bring the walls in during the frames
        // this test runs.
        PillarBoss pillar = Pillar(crushedByWalls ? 2f : 120f);
        // Before InitBattle the hearts cannot be hurt.
        Assert.True(pillar.heartPieces[0].isInvincible);
        pillar.InitBattle();
        Frames(1);
        Assert.True(pillar.soundAwake.activeSelf);
        Assert.Equal("Boss4", bar.bossName.text);
        // 30 equals the three gore balls' 10 health each. The 4 damage dealt to one ball below
        // fires its damage event once and comes off the boss character: 30 - 4 = 26.
        Assert.Equal(30f, pillar.bossCharRef.healthMax);
        int hits = 0;
        pillar.attackerBalls[0].onDamageEvent.AddListener(() => hits++);
        pillar.attackerBalls[0].DoDamage(4f, Vector3.zero, CharacterZero.DamageType.Standard, Vector3.forward);
        Assert.Equal(1, hits);
        Assert.Equal(26f, pillar.bossCharRef.healthCurrent);
        Frames(60);
        Assert.True(pillar.walls[0].position.x < 10f);
        if (!crushedByWalls)
        {
            foreach (CharacterZero heart in pillar.heartPieces)
            {
                // 10 damage is dealt against each heart's 5 health.
                heart.DoDamage(10f, heart.transform.position, CharacterZero.DamageType.Standard, Vector3.forward);
            }
        }
        Frames(240);
        Assert.True(pillar.soundDead.activeSelf);
        Assert.False(pillar.triggered);
        Assert.False(pillar.forceFields[0].isBossLocked);
        Assert.Equal(0, Lit(bar));
        // The kill cam's end frees the player again.
        Frames(150);
        Assert.False(MainPlayer.instance.isInvincible);
    }

    static ParticleSystem Effect(Transform parent, string name)
    {
        return Node(name, parent).AddComponent<ParticleSystem>();
    }

    /// <summary>
    /// An inactive root node, used for the references the bosses are given, such as explosions,
    /// missiles and sparks.
    /// </summary>
    static GameObject Asset(string name)
    {
        GameObject go = Node(name);
        go.SetActive(false);
        return go;
    }

    // The drone boss: its breakable parts spinning around it, its radial and charged shots, eye sprite
    // and the dead eye left behind.
    static CharacterDroneBoss Drone()
    {
        CharacterDroneBoss boss = null;
        Host.Build(() =>
        {
            // 300 health at z = 6, the same spot as the zombie boss.
            boss = Scenes.Boss<CharacterDroneBoss>("DroneBoss", 300f, new Vector3(0f, 0f, 6f));
            Transform t = boss.transform;
            GameObject blast = Asset("Explosion");
            DroneBossParts parts = Node("Parts", t).AddComponent<DroneBossParts>();
            parts.explosionRef = blast;
            parts.parts = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                // Three 1-health parts sit at local x = -1, 0 and 1, and each explodes with the
                // shared blast.
                parts.parts[i] = Ball<MeatBall>(parts.transform, "Part" + i, i - 1f, 1f).gameObject;
                parts.parts[i].GetComponent<MeatBall>().explosionRef = blast;
            }
            boss.droneBossParts = parts;
            boss.finalJumpExplosion = boss.finalExecutionExplosion = blast;
            boss.bossEyeDead = Node("BossEyeDead", t).transform;
            // The dead eye is hidden until the boss dies, and the drone test checks that it is
            // shown afterwards.
            boss.bossEyeDead.gameObject.SetActive(false);
            EnemyControllerDroneBoss control = boss.gameObject.AddComponent<EnemyControllerDroneBoss>();
            // One bullet serves both attacks and is kept inactive.
            control.attackRadialBullet = control.attackChargedBullet = Scenes.BuildBullet("DroneBullet", false, 1f).gameObject;
            control.attackRadialBullet.SetActive(false);
            control.psChargingRadial = Effect(t, "ChargingRadial");
            control.psCharging = Effect(t, "Charging");
            control.psDischarge = Effect(t, "Discharge");
            control.attack1Module = Node("PhotonCannon", t).AddComponent<AM_PhotonCannon>();
            control.eyeSpriteAnimated = Sprites(t, "Eye", 0f);
            control.attack0SpawnPos = Node("SpawnPos", t).transform;
            control.billboardTransform = boss.billboardRef;
        });
        return boss;
    }

    [Fact]
    public void DroneBossLosesItsPartsThenBlowsUpOnTheFatalityKick()
    {
        BossLifeBar bar = Arena();
        CharacterDroneBoss boss = Drone();
        int jumps = 0;
        boss.eventOnFinalJump.AddListener(() => jumps++);
        Frames(2);
        boss.GetComponent<EnemyController>().SetExplicitTarget(MainPlayer.instance);
        Frames(60);
        Assert.Equal("DroneBoss", bar.bossName.text);
        GameObject[] parts = boss.droneBossParts.parts;
        // 120 damage aimed at part 0's position removes that part and takes the boss to 180 of
        // 300, which lights 6 segments.
        Hit(boss, 120f, parts[0].transform.position);
        Frames(2);
        // A destroyed Unity object compares false, so this checks that part 0 was destroyed.
        Assert.False(parts[0]);
        Assert.Equal(180f, boss.healthCurrent, 1);
        Assert.Equal(6, Lit(bar));
        // 200 more against the 180 left would pass zero, yet the boss enters finish mode instead
        // of dying.
        Hit(boss, 200f, parts[2].transform.position);
        Assert.True(boss.OnFinishMode());
        Frames(90);
        Assert.Equal(1, jumps);
        Assert.True(boss.IsAvailableForFatality());
        Finish(boss.GetComponent<EnemyController>());
        // The kick destroys the boss object itself and leaves the dead eye shown.
        Assert.False(boss);
        Assert.True(boss.bossEyeDead.gameObject.activeSelf);
        Assert.Equal(0, Lit(bar));
        Assert.Equal(1, pan.PlayerPrefs.GetInt("ACHIEV_38", 0));
    }

    // Parts shot off directly (their own meat balls die) leave no part to take the boss's next hit.
    [Fact]
    public void DroneBossTakesAHitAfterItsPartsWereShotOff()
    {
        Arena();
        CharacterDroneBoss boss = Drone();
        Frames(2);
        foreach (GameObject part in boss.droneBossParts.parts)
        {
            // 5 damage kills each 1-health part through its own meat ball, not through the boss.
            part.GetComponent<MeatBall>().DoDamage(5f, Vector3.zero, CharacterZero.DamageType.Standard, Vector3.forward);
        }
        Frames(1);
        // The hit runs on a worker thread with a 5-second limit, so a call that never returns
        // fails the test instead of hanging the run. The attacker here is null.
        Assert.True(System.Threading.Tasks.Task.Run(() => boss.DoDamage(10f, boss.transform.position, CharacterZero.DamageType.Standard, Vector3.forward, null)).Wait(5000));
    }

    // The ghost boss: a sword-throwing ghost that teleports between two spawn points.
    static CharacterGhostBoss Ghost()
    {
        CharacterGhostBoss boss = null;
        Host.Build(() =>
        {
            boss = Scenes.Boss<CharacterGhostBoss>("GhostBoss", 300f, new Vector3(0f, 0f, 10f));
            Transform t = boss.transform;
            GameObject gun = Scenes.BuildGun("GhostSwords", true, 99, 0.1f);
            gun.transform.SetParent(t, false);
            boss.currentWeapon = gun.GetComponent<WeaponBase>();
            boss.gameObject.AddComponent<RicocheteableObject>();
            EnemyControllerGhostBoss control = boss.gameObject.AddComponent<EnemyControllerGhostBoss>();
            // The spawn points are world-root nodes at x = -12 and 12.
            control.spawnPoints = new[] { At(null, "SpawnA", -12f), At(null, "SpawnB", 12f) };
            control.swordsEffect = Effect(t, "Swords");
        });
        return boss;
    }

    [Fact]
    public void GhostBossComesBackAfterEachFinishUntilItsLastOne()
    {
        BossLifeBar bar = Arena();
        CharacterGhostBoss boss = Ghost();
        EnemyControllerGhostBoss control = boss.GetComponent<EnemyControllerGhostBoss>();
        Frames(2);
        control.SetExplicitTarget(MainPlayer.instance);
        // 200 frames after targeting, the ghost is still in phase 0 and cannot be finished.
        Frames(200);
        Assert.Equal("GhostBoss", bar.bossName.text);
        Assert.Equal(0, control.currentPhase);
        Assert.False(boss.IsAvailableForFatality());
        // Four rounds, with round going from 3 down to 0. Each katana pickup opens phase 1 and a
        // fatality, and each finish leaves attacksToDie equal to round, so the fourth finish, at
        // 0, is the last.
        for (int round = 3; round >= 0; round--)
        {
            MainPlayer.instance.CollectPickup(Pickup.PickupType.SpecialKatana, true);
            Frames(90);
            Assert.Equal(1, control.currentPhase);
            Assert.True(boss.IsAvailableForFatality());
            Finish(control);
            Assert.Equal(round, boss.attacksToDie);
            // 120 frames let the ghost come back before the next round.
            Frames(120);
        }
        Assert.False(boss.IsAlive());
        Assert.Equal(0, Lit(bar));
        Assert.Equal(1, pan.PlayerPrefs.GetInt("ACHIEV_44", 0));
    }

    // The hydra boss: its hull on a rigidbody, tentacles with eyes and heads, the tri-ball charger and the
    // weapons its tentacles take.
    static CharacterHydraBoss Hydra()
    {
        CharacterHydraBoss boss = null;
        Host.Build(() =>
        {
            boss = Scenes.Boss<CharacterHydraBoss>("Hydra", 300f, new Vector3(0f, 0f, 8f), true);
            GameObject go = boss.gameObject;
            // The body is kinematic, so the hull holds its place at z = 8 instead of falling under
            // gravity.
            go.GetComponent<Rigidbody>().isKinematic = true;
            GameObject blast = Asset("Explosion");
            boss.finalJumpExplosion = boss.finalExecutionExplosion = blast;
            GameObject gun = Scenes.BuildGun("TentacleGun", true, 99, 0.2f);
            gun.SetActive(false);
            boss.weaponRefs = new[] { gun };
            boss.finalAttackBullets = new[] { Scenes.BuildBullet("HydraBullet", false, 1f).gameObject };
            boss.finalAttackBullets[0].SetActive(false);
            boss.finalAttackMuzzle = Effect(go.transform, "Muzzle");
            boss.shockwaveWarning = Effect(go.transform, "ShockwaveWarning");
            boss.triBallCharger = Node("TriBalls", go.transform).AddComponent<TriBallCharger>();
            boss.triBallCharger.weapons = new[] { new TriballElement { weapon = Scenes.BuildGun("TriBallGun", true, 99, 0.2f).GetComponent<WeaponBase>() } };
            boss.triBallCharger.weapons[0].weapon.transform.SetParent(go.transform, false);
            boss.triBallCharger.chargeball = blast;
            for (int i = 0; i < 2; i++)
            {
                GameObject t = Node("Tentacle" + i, go.transform);
                // The two tentacles sit at local x = -3 and 3.
                t.transform.localPosition = new Vector3(i * 6f - 3f, 0f, 0f);
                HydrabossTentacle tentacle = t.AddComponent<HydrabossTentacle>();
                tentacle.headObj = Sprites(t.transform, "Head", 0f).gameObject;
                // Each chain holds only the head, so a tentacle's chain and its head are one node.
                tentacle.chain = new[] { tentacle.headObj.transform };
                tentacle.chainExplosionNode = blast;
                tentacle.eyeRenderer = tentacle.headObj.GetComponent<SpriteRenderer>();
                boss.tentacles.Add(tentacle);
            }
            EnemyControllerHydraboss control = go.AddComponent<EnemyControllerHydraboss>();
            control.attack0SpawnPos = boss.billboardRef;
            control.billboardTransform = boss.billboardRef;
            // The controller is built disabled, and the hydra test expects it enabled 150 frames
            // after ShowTentacles.
            control.enabled = false;
        });
        return boss;
    }

    [Fact]
    public void HydraBossLosesItsTentaclesThenIsFinished()
    {
        BossLifeBar bar = Arena();
        CharacterHydraBoss boss = Hydra();
        EnemyController control = boss.GetComponent<EnemyController>();
        int jumps = 0;
        boss.eventOnFinalJump.AddListener(() => jumps++);
        Frames(2);
        // The tentacles start hidden until ShowTentacles is called.
        Assert.False(boss.tentacles[0].gameObject.activeSelf);
        boss.ShowTentacles();
        Frames(150);
        Assert.True(control.enabled);
        control.SetExplicitTarget(MainPlayer.instance);
        Frames(60);
        Assert.Equal("Hydra", bar.bossName.text);
        HydrabossTentacle first = boss.tentacles[0];
        // 80 damage at the first head's position removes that tentacle: the destroyed object tests
        // false and one tentacle is left.
        Hit(boss, 80f, first.GetHeadPos());
        Frames(2);
        Assert.False(first);
        Assert.Single(boss.tentacles);
        Assert.Equal(5, Lit(bar));
        // A second hit of 80 at the last head puts the boss into finish mode.
        Hit(boss, 80f, boss.tentacles[0].GetHeadPos());
        Assert.True(boss.OnFinishMode());
        Frames(90);
        Assert.Equal(1, jumps);
        Assert.True(boss.IsAvailableForFatality());
        Finish(control);
        Assert.False(boss);
        Assert.Equal(0, Lit(bar));
        Assert.Equal(1, pan.PlayerPrefs.GetInt("ACHIEV_43", 0));
    }

    static GameObject Sniper(string name, bool boss)
    {
        // The boss sniper stands at z = 20 and the plain one at the origin. Both carry a rifle and
        // a sniper controller whose isBoss matches.
        CharacterArmedShooter c = boss ? Scenes.BossCharacter<CharacterBossSniper>(name, new Vector3(0f, 0f, 20f)) : Scenes.BossCharacter<CharacterArmedShooter>(name, Vector3.zero);
        GameObject go = c.gameObject;
        GameObject gun = Scenes.BuildGun("Rifle", true, 1, 1f);
        gun.transform.SetParent(go.transform, false);
        c.currentWeapon = gun.GetComponent<WeaponBase>();
        EnemyControllerSniper control = go.AddComponent<EnemyControllerSniper>();
        control.laserLineRenderer = Node("Laser", go.transform).AddComponent<LineRenderer>();
        control.isBoss = boss;
        return go;
    }

    // The sniper boss's stage: snipers pop up at two spots until enough are down, then the boss shows.
    static SniperBosssMastermind SniperStage()
    {
        SniperBosssMastermind master = null;
        Host.Build(() =>
        {
            GameObject enemy = Sniper("Sniper", false);
            // The plain sniper is kept inactive as the waves' only enemy.
            enemy.SetActive(false);
            master = Node("SniperBossMastermind").AddComponent<SniperBosssMastermind>();
            master.enemies = new[] { enemy };
            master.bossCharacter = Sniper("SniperBoss", true).GetComponent<CharacterBasic>();
            // One wave of nine snipers over two spots at x = -8 and 8.
            master.enemyWaves = new[] { new SniperBossData { numEnemies = 9, possiblePositions = new System.Collections.Generic.List<Transform> { At(null, "SpotA", -8f), At(null, "SpotB", 8f) } } };
            master.minEnemiesToBoss = 3;
        });
        return master;
    }

    [Fact]
    public void SniperBossShowsAfterTheSnipersAndEndsOnItsFirstHit()
    {
        BossLifeBar bar = Arena();
        SniperBosssMastermind master = SniperStage();
        int enters = 0, ends = 0;
        master.onBossEnter.AddListener(() => enters++);
        CharacterBossSniper boss = master.bossCharacter.GetComponent<CharacterBossSniper>();
        boss.OnEndOfBattle.AddListener(() => ends++);
        Frames(2);
        // The boss sniper is hidden until enough snipers are down.
        Assert.False(boss.gameObject.activeSelf);
        master.InitBossFight();
        int kills = 0;
        // Up to 20 rounds of 10 frames each. Each round kills one live non-boss sniper with a
        // 10-damage hit, and the loop stops once the boss shows.
        for (int i = 0; i < 20; i++)
        {
            Frames(10);
            if (boss.gameObject.activeSelf)
            {
                break;
            }
            EnemyControllerSniper sniper = System.Array.Find(Object.FindObjectsOfType<EnemyControllerSniper>(), e => !e.isBoss && e.character.IsAlive());
            if (sniper)
            {
                Hit(sniper.character, 10f, sniper.transform.position);
                kills++;
            }
        }
        Assert.True(boss.gameObject.activeSelf);
        // Exactly three kills, matching minEnemiesToBoss.
        Assert.Equal(3, kills);
        Assert.Equal(1, enters);
        Assert.Equal("SniperBoss", bar.bossName.text);
        // A single point of damage ends the boss sniper's battle.
        Hit(boss, 1f, boss.transform.position);
        Frames(30);
        Assert.Equal(1, ends);
        Assert.False(boss.gameObject.activeSelf);
        Assert.False(bar.gameObject.activeSelf);
    }

    // A rocket launcher whose bullet is a homing missile.
    static WeaponBase Launcher(Transform parent)
    {
        WeaponBase w = Scenes.BuildGun("Launcher", true, 999, 0f).GetComponent<WeaponBase>();
        w.transform.SetParent(parent, false);
        GameObject missile = Asset("Missile");
        // The missile gets a Rigidbody before its homing component is added.
        missile.AddComponent<Rigidbody>();
        missile.AddComponent<BulletHomingMissile>();
        w.bulletObjRef = missile;
        return w;
    }

    // The mecha boss of the car chase: a floating rigidbody on a loop of waypoints, jets, rockets.
    static EnemyController_Boss81 Mecha(string name, bool finalform)
    {
        // 90 health, floating at y = 4 and z = 20.
        CharacterBoss81 boss = Scenes.Boss<CharacterBoss81>(name, 90f, new Vector3(0f, 4f, 20f), true);
        GameObject go = boss.gameObject;
        // The mecha is hidden until the stage brings it in.
        go.SetActive(false);
        boss.shieldSprite = Sprites(go.transform, "Shield", 0f);
        boss.damageLight = go.AddComponent<Light>();
        boss.damageParticleRef = Asset("Spark");
        boss.damageParticleRef.AddComponent<Rigidbody>();
        EnemyController_Boss81 control = go.AddComponent<EnemyController_Boss81>();
        control.finalform = finalform;
        control.homingRocketLauncher = Launcher(go.transform);
        // The multi-rocket attack reuses the homing launcher.
        control.multiRockets = new[] { control.homingRocketLauncher };
        GameObject subtitle = Node("Subtitle", go.transform);
        subtitle.AddComponent<Text>();
        control.subtitleHpr = subtitle.AddComponent<TextAnimated>();
        control.dashObjRef = Node("DashGhost", go.transform);
        control.dashObjRef.AddComponent<SpriteRenderer>();
        control.footJets = new[] { Node("FootJetL", go.transform), Node("FootJetR", go.transform) };
        control.backJets = new[] { Node("BackJetL", go.transform), Node("BackJetR", go.transform) };
        // One WaypointsLoop serves both the flight loop and the second defeat, with nodes at x =
        // -10 and 10.
        control.waypointsLoop = control.defeat2Waypoints = Node("Waypoints").AddComponent<WaypointsLoop>();
        control.waypointsLoop.nodes = new[] { At(null, "NodeA", -10f), At(null, "NodeB", 10f) };
        return control;
    }

    // The last stage: the car chase's mastermind with its car system, both mecha forms and the
    // destruction the final defeat shows.
    static FinalbossMastermind FinalStage(int state)
    {
        FinalbossMastermind master = null;
        Host.Build(() =>
        {
            GameObject go = Node("FinalbossMastermind");
            EnemyAttackSystem cars = go.AddComponent<EnemyAttackSystem>();
            cars.playerCar = MainPlayer.instance.transform;
            cars.spawnPoint = new[] { At(null, "CarSpawnA", -6f), At(null, "CarSpawnB", 6f) };
            // The car spawns end up at world (-6, 0, 30) and (6, 0, 30).
            cars.spawnPoint[0].position += Vector3.forward * 30f;
            cars.spawnPoint[1].position += Vector3.forward * 30f;
            GameObject car = Asset("EnemyCar");
            car.AddComponent<BoxCollider>();
            EnemyCar enemyCar = car.AddComponent<EnemyCar>();
            // A car has 5 health, so one 10-damage Hit wrecks it.
            enemyCar.healthCurrent = 5f;
            enemyCar.carSeats = new[] { Node("Seat", car.transform).transform };
            GameObject shooter = Scenes.BuildShooter("Enemy_WhiteSuit", 2f);
            shooter.SetActive(false);
            // Each car seats one inactive white-suit shooter.
            enemyCar.objsToSort = new[] { new ItemToSort { obj = shooter } };
            cars.enemyCarReferenceOne = new[] { car };
            master = go.AddComponent<FinalbossMastermind>();
            // This is the state the stage starts in: the tests use 0 for the car chase, 2 for the
            // shield stance and 5 for the final mecha.
            master.state = state;
            // One cutscene object fills all three cutscene slots, and it has one inactive part.
            master.cutsceneZero = master.cutscenePreZero = master.cutsceneCreditsOnly = Node("Intro").AddComponent<IngameCutscene>();
            master.cutsceneZero.cutsceneParts = new[] { Asset("IntroPart") };
            master.boss81Controller = Mecha("Boss81", false);
            master.boss81ControllerFinal = Mecha("Boss81Final", true);
            master.explosionRef = Asset("Explosion");
            GameObject end = Node("FinalBossDestruction");
            // The destruction stays inactive until the final mecha falls, and the final test
            // checks that it turns on.
            end.SetActive(false);
            end.AddComponent<End7Helper>();
            FinalAttackBossMechaMAD rockets = end.AddComponent<FinalAttackBossMechaMAD>();
            // The rockets belong to the final mecha.
            rockets.owner = master.boss81ControllerFinal.GetComponent<CharacterBasic>();
            rockets.multiRockets = new[] { Launcher(end.transform) };
            master.finalBossDestructionSystem = end;
        });
        return master;
    }

    [Fact]
    public void FinalMechaFallsAndItsDestructionEndsTheGame()
    {
        BossLifeBar bar = Arena();
        FinalbossMastermind master = FinalStage(5);
        Frames(2);
        EnemyController_Boss81 mecha = master.boss81ControllerFinal;
        // This is FinalbossMastermind's own SetActive, called on the component and not on a
        // GameObject.
        master.SetActive(true);
        Frames(60);
        Assert.True(mecha.gameObject.activeSelf);
        Assert.Equal("Boss81Final", bar.bossName.text);
        // The final form flies on its back jets with its foot jets off.
        Assert.True(mecha.backJets[0].activeSelf);
        Assert.False(mecha.footJets[0].activeSelf);
        // Up to 20 hits of 40, five frames apart, stopping once the state leaves 5.
        for (int i = 0; i < 20 && master.state == 5; i++)
        {
            Hit(mecha.character, 40f, mecha.transform.position);
            Frames(5);
        }
        Assert.Equal(6, master.state);
        Assert.Equal(0, Lit(bar));
        Frames(400);
        Assert.True(master.finalBossDestructionSystem.activeSelf);
        End7Helper end = master.finalBossDestructionSystem.GetComponent<End7Helper>();
        // Both End7Helper steps are called by hand, first the kill display and then the
        // completion; the clear count and achievement 45 are read 5 frames later.
        end.ShowBillionarieKilled();
        end.FinalbossDefeatCompleted();
        Frames(5);
        Assert.Equal(1, pan.PlayerPrefs.GetInt("NUM_CLRDGM", 0));
        Assert.Equal(1, pan.PlayerPrefs.GetInt("ACHIEV_45", 0));
    }

    [Fact]
    public void CarChaseIntroWavesBringTheMecha()
    {
        Arena();
        FinalbossMastermind master = FinalStage(0);
        Frames(2);
        // Within two frames, state 0 has moved on to 1, and the first mecha is still hidden.
        Assert.Equal(1, master.state);
        Assert.False(master.boss81Controller.gameObject.activeSelf);
        int wrecked = 0;
        // Up to 80 rounds of 30 frames until the state leaves 1. Each round wrecks every car
        // present with a 10-damage hit, and six cars in all bring state 2 and the mecha.
        for (int i = 0; i < 80 && master.state == 1; i++)
        {
            Frames(30);
            foreach (EnemyCar car in Object.FindObjectsOfType<EnemyCar>())
            {
                Hit(car, 10f, car.transform.position);
                wrecked++;
            }
        }
        Assert.Equal(2, master.state);
        Assert.Equal(6, wrecked);
        Assert.True(master.boss81Controller.gameObject.activeSelf);
    }

    // Part I up to the end of the shield stance: the laser assault, a partial destruction, the zombie
    // cars wrecked, then the shield shot down leaves the partial jet set (one foot jet).
    [Fact]
    public void MechaShieldStanceEndsWithOneFootJet()
    {
        Arena();
        FinalbossMastermind master = FinalStage(2);
        EnemyController_Boss81 mecha = master.boss81Controller;
        Host.Build(() =>
        {
            EnemyAttackSystem cars = master.GetComponent<EnemyAttackSystem>();
            // The second car list reuses the first car.
            cars.enemyCarReferenceTwo = cars.enemyCarReferenceOne;
            // Two photon cannons on the mecha fire the laser assault.
            mecha.hardcodedCannons = new[] { Node("Cannon0", mecha.transform).AddComponent<AM_PhotonCannon>(), Node("Cannon1", mecha.transform).AddComponent<AM_PhotonCannon>() };
            mecha.shieldToDrop = Node("ShieldDrop", mecha.transform).AddComponent<Rigidbody>();
            mecha.shieldBrokenExplosions = Effect(mecha.transform, "ShieldBroken");
            // One cannon lane runs from x = -5 to 5 and follows the mecha's waypoints.
            mecha.hardcodedCannonsData = new[] { new HardcodedCannonsData { start = At(null, "LaneStart", -5f), end = At(null, "LaneEnd", 5f), waypoints = mecha.waypointsLoop } };
            GameObject go = Node("PlayerCar");
            go.AddComponent<Animator>();
            PlayerCar car = go.AddComponent<PlayerCar>();
            car.girlAnimator = Node("Girl", go.transform).AddComponent<Animator>();
            car.timeText = Node("TimeText", go.transform).AddComponent<TMPro.TextMeshPro>();
            car.offlinePanel = Node("Offline", go.transform);
            car.onlinePanel = Node("Online", go.transform);
            GameObject subtitle = Node("Subtitle", go.transform);
            subtitle.AddComponent<Text>();
            car.subtitleHpr = subtitle.AddComponent<TextAnimated>();
            car.weaponEquipAni = master.cutsceneZero;
            // The three quote lists share one array of four empty entries.
            car.weaponEquipQuotes = car.weaponCommandQuotes = car.cheerQuotes = new SubtitleDataHelper[4];
        });
        master.SetActive(true);
        Frames(10);
        // A hit on the floating mecha counts triple: below two thirds of its health, a part breaks.
        Hit(mecha.character, 12f, mecha.transform.position);
        // 400 frames for the laser assault and the partial destruction, after which the mecha is
        // invincible.
        Frames(400);
        Assert.True(mecha.character.isInvincible);
        int wrecked = 0;
        // Up to 60 rounds of 30 frames, wrecking every car present each round, until the mecha
        // stops being invincible.
        for (int i = 0; i < 60 && mecha.character.isInvincible; i++)
        {
            Frames(30);
            foreach (EnemyCar car in Object.FindObjectsOfType<EnemyCar>())
            {
                Hit(car, 10f, car.transform.position);
                wrecked++;
            }
        }
        Assert.Equal(3, wrecked);
        // Before the shield falls, the second foot jet is on.
        Assert.True(mecha.footJets[1].activeSelf);
        // The shield takes the whole hit that breaks it: the mecha's health is untouched.
        float health = mecha.character.healthCurrent;
        Hit(mecha.character, 10f, mecha.transform.position);
        Assert.Equal(health, mecha.character.healthCurrent);
        // Five frames later the jets switch to the partial set and the mecha is invincible again.
        Frames(5);
        Assert.True(mecha.character.isInvincible);
        Assert.True(mecha.footJets[0].activeSelf);
        Assert.False(mecha.footJets[1].activeSelf);
        Assert.False(mecha.backJets[0].activeSelf);
    }

}
