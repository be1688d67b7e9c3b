using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BossTests : World
{
    static GameObject Obj(string name, Transform parent = null)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent, false);
        return go;
    }

    static Image[] Segments(Transform parent, string name)
    {
        Image[] bars = new Image[10];
        for (int i = 0; i < bars.Length; i++)
        {
            bars[i] = Obj(name + i, parent).AddComponent<Image>();
        }
        return bars;
    }

    // The stage around a boss: the HUD with its boss bar as the editor wires it, and the player.
    static BossLifeBar Arena()
    {
        BossLifeBar bar = null;
        Host.Build(() =>
        {
            Scenes.BuildGameMaster();
            bar = Object.FindObjectOfType<BossLifeBar>();
            bar.gameObject.AddComponent<Animator>();
            bar.bars = Segments(bar.transform, "Bar");
            bar.barsR = Segments(bar.transform, "BarR");
            bar.barsB = Segments(bar.transform, "BarB");
            bar.bossName = Obj("BossName", bar.transform).AddComponent<Text>();
            bar.timer = Obj("Timer", bar.transform).AddComponent<Text>();
            bar.particles = Obj("Particles", bar.transform).AddComponent<ParticleSystem>();
            MusicPlayer music = Obj("MusicPlayer").AddComponent<MusicPlayer>();
            music.musicTracks = new MusicHelper[11];
            for (int i = 0; i < music.musicTracks.Length; i++)
            {
                music.musicTracks[i] = Obj("Track" + i, music.transform).AddComponent<MusicHelper>();
            }
            GameObject floor = Obj("Floor");
            floor.AddComponent<BoxCollider>().size = new Vector3(40f, 1f, 40f);
            floor.transform.position = new Vector3(0f, -0.5f, 0f);
            Scenes.BuildPlayer(new Vector3(0f, 0f, -6f));
        });
        Frames(2);
        return bar;
    }

    // A boss as its prefab holds it: character controller, billboard sprite, animator, finish timer.
    static T Boss<T>(string name, float health, Vector3 position) where T : CharacterBossBase
    {
        GameObject go = Obj(name);
        go.transform.position = position;
        go.AddComponent<CharacterController>();
        T boss = go.AddComponent<T>();
        boss.isBoss = true;
        boss.killedByFatalityOnly = true;
        boss.oneShotKillIfJumping = false;
        boss.healthCurrent = health;
        GameObject billboard = Obj("Billboard", go.transform);
        billboard.AddComponent<SpriteRenderer>();
        billboard.AddComponent<Animator>();
        boss.billboardRef = billboard.transform;
        boss.animator = billboard.AddComponent<AnimatorHelper>();
        boss.animator.charBasic = boss;
        boss.timerText = Obj("Timer", Obj("TimerPanel", go.transform).transform).AddComponent<Text>();
        return boss;
    }

    static CharacterZombieBoss Zombie()
    {
        CharacterZombieBoss boss = null;
        Host.Build(() =>
        {
            boss = Boss<CharacterZombieBoss>("ZombieBoss", 300f, new Vector3(0f, 0f, 6f));
            boss.gameObject.AddComponent<EnemyControllerZombieBoss>().attackLight = boss.gameObject.AddComponent<Light>();
        });
        return boss;
    }

    static Transform At(Transform parent, string name, float x)
    {
        Transform t = Obj(name, parent).transform;
        t.localPosition = new Vector3(x, 0f, 0f);
        return t;
    }

    static T Ball<T>(Transform parent, string name, float x, float health) where T : CharacterZero
    {
        GameObject go = At(parent, name, x).gameObject;
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<ZLSprite43>().sprites = new[] { Sprite.Create(null, new Rect(), Vector2.zero, 100f) };
        T ball = go.AddComponent<T>();
        ball.healthCurrent = health;
        return ball;
    }

    // The fourth boss's room: heart pieces and gore balls on the pillar, closing walls, force fields, and
    // the character that names the boss bar.
    static PillarBoss Pillar(float wallSeconds)
    {
        PillarBoss pillar = null;
        Host.Build(() =>
        {
            pillar = Obj("PillarBoss").AddComponent<PillarBoss>();
            Transform t = pillar.transform;
            pillar.bossCharRef = Obj("Boss4", t).AddComponent<CharacterZero>();
            pillar.soundAwake = Obj("SoundAwake", t);
            pillar.soundDead = Obj("SoundDead", t);
            pillar.soundAwake.SetActive(false);
            pillar.soundDead.SetActive(false);
            pillar.wallsMovingSeconds = wallSeconds;
            pillar.walls = new[] { At(t, "WallR", 10f), At(t, "WallL", -10f) };
            pillar.wallsStartPos = new[] { At(t, "WallRStart", 10f), At(t, "WallLStart", -10f) };
            pillar.wallsEndPos = new[] { At(t, "WallREnd", 0.5f), At(t, "WallLEnd", -0.5f) };
            pillar.wallEletricColliders = new[] { Obj("WallHazard", pillar.walls[0]).AddComponent<HazardEletricFloor>() };
            pillar.forceFields = new[] { Obj("ForceField", t).AddComponent<ForceField>() };
            WeaponBase gun = Scenes.BuildGun("PillarGun", true, 99, 0f).GetComponent<WeaponBase>();
            gun.transform.SetParent(t, false);
            pillar.sequenceHori = pillar.sequenceVert = pillar.sequenceDiag = new[] { gun, gun, gun };
            GameObject blast = Obj("Explosion");
            blast.SetActive(false);
            pillar.heartPieces = new CharacterZero[2];
            for (int i = 0; i < 2; i++)
            {
                MeatBall heart = Ball<MeatBall>(t, "Heart" + i, 0f, 5f);
                heart.explosionRef = blast;
                heart.onKilledEvent.AddPersistentListener(pillar, "OnHeartPieceDestroyied");
                pillar.heartPieces[i] = heart;
            }
            for (int i = 0; i < 3; i++)
            {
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
        PillarBoss pillar = Pillar(crushedByWalls ? 2f : 120f);
        Assert.True(pillar.heartPieces[0].isInvincible);
        pillar.InitBattle();
        Frames(1);
        Assert.True(pillar.soundAwake.activeSelf);
        Assert.Equal("Boss4", bar.bossName.text);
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
                heart.DoDamage(10f, heart.transform.position, CharacterZero.DamageType.Standard, Vector3.forward);
            }
        }
        Frames(240);
        Assert.True(pillar.soundDead.activeSelf);
        Assert.False(pillar.triggered);
        Assert.False(pillar.forceFields[0].isBossLocked);
        Assert.False(bar.bars[0].enabled);
        Assert.True(MainPlayer.instance.isInvincible);
    }

    static ParticleSystem Effect(Transform parent, string name)
    {
        return Obj(name, parent).AddComponent<ParticleSystem>();
    }

    static GameObject Asset(string name)
    {
        GameObject go = Obj(name);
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
            boss = Boss<CharacterDroneBoss>("DroneBoss", 300f, new Vector3(0f, 0f, 6f));
            Transform t = boss.transform;
            GameObject blast = Asset("Explosion");
            DroneBossParts parts = Obj("Parts", t).AddComponent<DroneBossParts>();
            parts.explosionRef = blast;
            parts.parts = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                parts.parts[i] = Ball<MeatBall>(parts.transform, "Part" + i, i - 1f, 1f).gameObject;
                parts.parts[i].GetComponent<MeatBall>().explosionRef = blast;
            }
            boss.droneBossParts = parts;
            boss.finalJumpExplosion = boss.finalExecutionExplosion = blast;
            boss.bossEyeDead = Obj("BossEyeDead", t).transform;
            boss.bossEyeDead.gameObject.SetActive(false);
            EnemyControllerDroneBoss control = boss.gameObject.AddComponent<EnemyControllerDroneBoss>();
            control.attackRadialBullet = control.attackChargedBullet = Scenes.BuildBullet("DroneBullet", false, 1f).gameObject;
            control.attackRadialBullet.SetActive(false);
            control.psChargingRadial = Effect(t, "ChargingRadial");
            control.psCharging = Effect(t, "Charging");
            control.psDischarge = Effect(t, "Discharge");
            control.attack1Module = Obj("PhotonCannon", t).AddComponent<AM_PhotonCannon>();
            control.eyeSpriteAnimated = boss.billboardRef.gameObject.AddComponent<ZLSprite43>();
            control.eyeSpriteAnimated.sprites = new[] { Sprite.Create(null, new Rect(), Vector2.zero, 100f) };
            control.attack0SpawnPos = Obj("SpawnPos", t).transform;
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
        boss.DoDamage(120f, parts[0].transform.position, CharacterZero.DamageType.Standard, Vector3.forward, MainPlayer.instance);
        Frames(2);
        Assert.False(parts[0]);
        Assert.Equal(180f, boss.healthCurrent, 1);
        Assert.Equal(6, System.Array.FindAll(bar.bars, b => b.enabled).Length);
        boss.DoDamage(200f, parts[2].transform.position, CharacterZero.DamageType.Standard, Vector3.forward, MainPlayer.instance);
        Assert.True(boss.OnFinishMode());
        Frames(90);
        Assert.Equal(1, jumps);
        Assert.True(boss.IsAvailableForFatality());
        boss.ReceiveKick(3f, MainPlayer.instance.transform.position, CharacterZero.DamageType.FatalityKick, Vector3.forward);
        Frames(60);
        Assert.False(boss);
        Assert.True(boss.bossEyeDead.gameObject.activeSelf);
        Assert.False(bar.bars[0].enabled);
        Assert.Equal(1, pan.PlayerPrefs.GetInt("ACHIEV_38", 0));
    }

    [Fact]
    public void DroneBossTakesAHitAfterItsPartsWereShotOff()
    {
        Arena();
        CharacterDroneBoss boss = Drone();
        Frames(2);
        foreach (GameObject part in boss.droneBossParts.parts)
        {
            part.GetComponent<MeatBall>().DoDamage(5f, Vector3.zero, CharacterZero.DamageType.Standard, Vector3.forward);
        }
        Frames(1);
        Assert.True(System.Threading.Tasks.Task.Run(() => boss.DoDamage(10f, boss.transform.position, CharacterZero.DamageType.Standard, Vector3.forward, null)).Wait(5000));
    }

    // The player's finishing move on a finishable enemy, ended as its animation's event does.
    static void Finish(EnemyController victim)
    {
        MainPlayer.instance.InitFatalityMode(victim);
        Frames(30);
        MainPlayer.instance.ForceFatalityEnd();
        Frames(30);
    }

    // The ghost boss: a sword-throwing ghost that teleports between two spawn points.
    static CharacterGhostBoss Ghost()
    {
        CharacterGhostBoss boss = null;
        Host.Build(() =>
        {
            boss = Boss<CharacterGhostBoss>("GhostBoss", 300f, new Vector3(0f, 0f, 10f));
            Transform t = boss.transform;
            GameObject gun = Scenes.BuildGun("GhostSwords", true, 99, 0.1f);
            gun.transform.SetParent(t, false);
            boss.currentWeapon = gun.GetComponent<WeaponBase>();
            boss.gameObject.AddComponent<RicocheteableObject>();
            EnemyControllerGhostBoss control = boss.gameObject.AddComponent<EnemyControllerGhostBoss>();
            control.spawnPoints = new[] { At(null, "SpawnA", -12f), At(null, "SpawnB", 12f) };
            control.swordsEffect = Effect(t, "Swords");
        });
        return boss;
    }

    [Fact]
    public void GhostBossComesBackAfterEachFinishUntilItsLastOne()
    {
        BossLifeBar bar = Arena();
        MainPlayer.instance.GetComponent<PickupData>().fatalityData = new[] { new FatalityDataEntry { pickupType = Pickup.PickupType.SpecialKatana, isFatality = true } };
        CharacterGhostBoss boss = Ghost();
        EnemyControllerGhostBoss control = boss.GetComponent<EnemyControllerGhostBoss>();
        Frames(2);
        control.SetExplicitTarget(MainPlayer.instance);
        Frames(200);
        Assert.Equal("GhostBoss", bar.bossName.text);
        Assert.Equal(0, control.currentPhase);
        Assert.False(boss.IsAvailableForFatality());
        for (int round = 3; round >= 0; round--)
        {
            MainPlayer.instance.CollectPickup(Pickup.PickupType.SpecialKatana, true);
            Frames(90);
            Assert.Equal(1, control.currentPhase);
            Assert.True(boss.IsAvailableForFatality());
            Finish(control);
            Assert.Equal(round, boss.attacksToDie);
            Frames(120);
        }
        Assert.False(boss.IsAlive());
        Assert.False(bar.bars[0].enabled);
        Assert.Equal(1, pan.PlayerPrefs.GetInt("ACHIEV_44", 0));
    }

    [Fact]
    public void BeatenBossIsFinishedByTheFatalityKickAndBreaksTheBar()
    {
        BossLifeBar bar = Arena();
        CharacterZombieBoss boss = Zombie();
        EnemyController control = boss.GetComponent<EnemyController>();
        int defeats = 0, kicks = 0;
        boss.onBossDefeat.AddListener(() => defeats++);
        boss.onBossFinalKick.AddListener(() => kicks++);
        GameDataHelper.i.showFinishTextOnBosses = true;
        Frames(2);
        control.SetExplicitTarget(MainPlayer.instance);
        Frames(60);
        Assert.True(bar.gameObject.activeSelf);
        Assert.Equal("ZombieBoss", bar.bossName.text);
        Assert.All(bar.bars, b => Assert.True(b.enabled));
        boss.DoDamage(90f, boss.transform.position, CharacterZero.DamageType.Standard, Vector3.forward, MainPlayer.instance);
        Frames(2);
        Assert.Equal(7, System.Array.FindAll(bar.bars, b => b.enabled).Length);
        while (!boss.OnFinishMode())
        {
            boss.DoDamage(90f, boss.transform.position, CharacterZero.DamageType.Standard, Vector3.forward, MainPlayer.instance);
            Frames(1);
        }
        Assert.True(boss.IsAlive());
        Assert.Equal(1, defeats);
        Assert.True(bar.OnFinishHimMode());
        Assert.False(boss.IsAvailableForFatality());
        Frames(90);
        Assert.True(boss.IsAvailableForFatality());
        Assert.Equal("FINISH", boss.timerText.text);
        Finish(control);
        Assert.Equal(1, kicks);
        Assert.False(boss.IsAlive());
        Assert.False(bar.bars[0].enabled);
        Assert.False(bar.OnFinishHimMode() && BossLifeBar.isOnBossMode);
        Assert.True(MainPlayer.instance.isInvincible);
        Assert.Equal(1, pan.PlayerPrefs.GetInt("ACHIEV_39", 0));
    }
}
