using UnityEngine;
using Xunit;

// A stage to fight in: the game master, the fights' services, a floor, the armed player at the origin facing +z.
public static class Arena
{
    public static MainPlayer Build(System.Action more = null)
    {
        MainPlayer player = null;
        Host.Build(() =>
        {
            Scenes.BuildGameMaster();
            Scenes.BuildCombatPools();
            new GameObject("Floor").AddComponent<BoxCollider>().size = new Vector3(200f, 1f, 200f);
            GameObject step = new GameObject("Step");
            step.transform.position = new Vector3(0f, 1f, 6f);
            step.AddComponent<BoxCollider>().size = new Vector3(4f, 1f, 4f);
            player = Scenes.BuildPlayer(new Vector3(0f, 0.5f, 0f));
            if (more != null)
            {
                more();
            }
        });
        Scenes.Frame();
        Scenes.Frame();
        return player;
    }

    public static CharacterArmedShooter Enemy(string type, Vector3 position)
    {
        var e = Object.Instantiate(Resources.Load("enemies/" + type) as GameObject, position, Quaternion.identity).GetComponent<CharacterArmedShooter>();
        e.GetComponent<EnemyController>().enabled = false;
        return e;
    }
}

public class WeaponTests : World
{
    static void Click()
    {
        Host.SetMouseButton(0, true);
        Frames(2);
        Host.SetMouseButton(0, false);
        Frames(20);
    }

    [Fact]
    public void FiringSpendsAmmoBulletsDamageWhatTheyHitAndEmptyReloads()
    {
        MainPlayer player = Arena.Build();
        CharacterArmedShooter enemy = Arena.Enemy("Enemy_WhiteSuit", new Vector3(0f, 2.5f, 6f));
        enemy.healthCurrent = 99f;
        WeaponBase pistol = player.GetComponentInChildren<WeaponBase>();
        Frames(40);
        Click();
        Assert.Equal(5, pistol.currentMagazine);
        Assert.True(enemy.healthCurrent < 99f);
        for (int shot = 0; shot < 6; shot++)
        {
            Click();
        }
        Assert.Equal(6, pistol.currentMagazine);
        Assert.False(pistol.IsShootAble());
        Frames(60);
        Assert.True(pistol.IsShootAble());
    }

    static Bullet Shot(Vector3 from, System.Action<Bullet> setup = null)
    {
        Bullet bullet = null;
        Host.Build(() =>
        {
            bullet = Scenes.BuildBullet("Shot", true, 1f);
            bullet.transform.position = from;
            if (setup != null)
            {
                setup(bullet);
            }
        });
        return bullet;
    }

    // A piercing bullet passes through the first enemy into the one behind it; a plain one stops.
    [Theory]
    [InlineData(0, 99f)]
    [InlineData(1, 98f)]
    public void PiercingBulletsHitTheEnemyBehind(int piercing, float healthBehind)
    {
        Arena.Build();
        CharacterArmedShooter front = Arena.Enemy("Enemy_WhiteSuit", new Vector3(10f, 1.5f, 5f));
        CharacterArmedShooter behind = Arena.Enemy("Enemy_WhiteSuit", new Vector3(10f, 1.5f, 8f));
        front.healthCurrent = behind.healthCurrent = 99f;
        Frames(1);
        Shot(new Vector3(10f, 1.6f, 1f), b => b.piercingLeft = piercing);
        Frames(10);
        Assert.Equal(98f, front.healthCurrent);
        Assert.Equal(healthBehind, behind.healthCurrent);
    }

    // With a ricochet left a bullet bounces off a wall and flies back; without one it stops there.
    [Theory]
    [InlineData(1, true)]
    [InlineData(0, false)]
    public void BulletsRicochetOffWallsWhileRicochetsLeft(int ricochets, bool bounces)
    {
        Arena.Build(() =>
        {
            GameObject wall = new GameObject("Wall");
            wall.transform.position = new Vector3(20f, 2f, 10f);
            wall.AddComponent<BoxCollider>().size = new Vector3(4f, 4f, 0.2f);
        });
        Bullet bullet = Shot(new Vector3(20f, 2f, 5f), b => b.nativeRicochets = ricochets);
        Frames(3);
        Assert.Equal(bounces, bullet.gameObject.activeInHierarchy);
        Assert.Equal(bounces, bullet.transform.forward.z < 0f);
    }

    // A pooled bullet goes back to its pool when it hits and the pool hands the same one out again,
    // its pierce restored: each flight passes the first enemy into the one behind.
    [Fact]
    public void APooledBulletReturnsToItsPoolAndFliesAgain()
    {
        Arena.Build();
        CharacterArmedShooter enemy = Arena.Enemy("Enemy_WhiteSuit", new Vector3(10f, 1.5f, 5f));
        CharacterArmedShooter behind = Arena.Enemy("Enemy_WhiteSuit", new Vector3(10f, 1.5f, 8f));
        enemy.healthCurrent = behind.healthCurrent = 99f;
        Bullet prefab = Shot(Vector3.zero, b => b.piercingLeft = 1);
        prefab.gameObject.SetActive(false);
        PanPoolable poolable = prefab.gameObject.AddComponent<PanPoolable>();
        Bullet first = null;
        for (int i = 0; i < 2; i++)
        {
            Bullet bullet = PanPoolManager.GetObj(poolable).GetComponent<Bullet>();
            bullet.transform.position = new Vector3(10f, 1.6f, 1f);
            bullet.transform.rotation = Quaternion.identity;
            bullet.gameObject.SetActive(true);
            bullet.transform.parent = null;
            Frames(5);
            Assert.False(bullet.gameObject.activeInHierarchy);
            first = first ?? bullet;
            Assert.Same(first, bullet);
        }
        Assert.Equal(97f, enemy.healthCurrent);
        Assert.Equal(97f, behind.healthCurrent);
    }

    // An explosive roll on a piercing bullet's first enemy leaves the next one, hit with no roll, to
    // die where it stands rather than be blown away.
    [Fact]
    public void APiercingBulletsExplosionStaysWithTheEnemyItRolledOn()
    {
        Arena.Build();
        IncrementalUpgradeSet explosive = new IncrementalUpgradeSet(PlayerDataHelper.IncrementalUpgrades.explosiveAmmo, 100);
        PlayerDataHelper.instance.currentUpgrades.Add(explosive);
        CharacterArmedShooter front = Arena.Enemy("Enemy_WhiteSuit", new Vector3(10f, 1.5f, 5f));
        CharacterArmedShooter behind = Arena.Enemy("Enemy_WhiteSuit", new Vector3(10f, 1.5f, 40f));
        front.healthCurrent = 99f;
        behind.healthCurrent = 1f;
        Frames(1);
        Shot(new Vector3(10f, 1.6f, 1f), b => b.piercingLeft = 1);
        Frames(2);
        Assert.True(front.healthCurrent < 90f);
        PlayerDataHelper.instance.currentUpgrades.Remove(explosive);
        Frames(20);
        Assert.False(behind.IsAlive());
        Assert.Equal(40f, behind.transform.position.z, 1);
    }

    // An explosion hurts with falloff (half its damage at half its radius), nothing beyond it, and
    // clears itself away after its lifetime either way.
    [Theory]
    [InlineData(2f, 95f)]
    [InlineData(6f, 99f)]
    public void ExplosionsDamageByDistanceAndClearThemselvesAway(float distance, float health)
    {
        Arena.Build();
        CharacterArmedShooter enemy = Arena.Enemy("Enemy_WhiteSuit", new Vector3(10f + distance, 1.5f, 10f));
        enemy.healthCurrent = 99f;
        Frames(1);
        ExplosionDrone explosion = null;
        Host.Build(() =>
        {
            explosion = new GameObject("Explosion").AddComponent<ExplosionDrone>();
            explosion.transform.position = new Vector3(10f, 1.5f, 10f);
            explosion.radius = 4f;
            explosion.explosionDamage = 8f;
            explosion.objectlifetime = 1f;
            explosion.layersToHit = 1 << Scenes.LayerEnemy;
        });
        Frames(2);
        Assert.Equal(health, enemy.healthCurrent, 3);
        Frames(60);
        Assert.False(explosion);
    }

    // A bullet that stops releases its trail, which is cleared away four seconds later.
    [Fact]
    public void AStoppedBulletReleasesItsTrailForFourSeconds()
    {
        Arena.Build(() => new GameObject("Wall").AddComponent<BoxCollider>().transform.position = new Vector3(20f, 2f, 8f));
        ParticleSystem trail = null;
        Bullet bullet = Shot(new Vector3(20f, 2f, 5f), b =>
        {
            trail = new GameObject("Trail").AddComponent<ParticleSystem>();
            trail.transform.SetParent(b.transform, false);
            b.releaseOnDestroy = new[] { trail };
        });
        Frames(3);
        Assert.False(bullet.gameObject.activeInHierarchy);
        Assert.Null(trail.transform.parent);
        Frames(250);
        Assert.False(trail.gameObject);
    }

    // The player armed with a weapon of another kind: every weapon slot loads the "playerWeapons/Test" prefab.
    static T Armed<T>(System.Action<T> setup) where T : WeaponBase
    {
        Host.RegisterPrefab("playerWeapons/Test", () =>
        {
            T weapon = Scenes.BuildGun("Test", false, 10, 0.25f, typeof(T)).GetComponent<T>();
            setup(weapon);
            return weapon.gameObject;
        });
        Arena.Build(() =>
        {
            foreach (WeaponData data in Object.FindObjectOfType<WeaponsHandler>().weaponsData)
            {
                data.weaponsDt[0].resourcesName = "Test";
            }
        });
        return (T)MainPlayer.instance.GetCurrentWeapon();
    }

    // Under bigger clips (13 shells) the shotgun's animator counts the shells a shot leaves missing,
    // and its reload animation's shell event loads up to the bigger magazine.
    [Fact]
    public void AShotgunLoadsShellsUpToItsBiggerMagazine()
    {
        WeaponShotgun shotgun = Armed<WeaponShotgun>(w => w.cumulativeShellsToDrop = new SpriteRenderer[0]);
        PlayerDataHelper.instance.currentUpgrades.Add(new IncrementalUpgradeSet(PlayerDataHelper.IncrementalUpgrades.biggerClips, 3));
        Frames(40);
        shotgun.CallWeaponReload();
        Frames(70);
        Click();
        Assert.Equal(12, shotgun.currentMagazine);
        Assert.Equal(1f, shotgun.griBase.animator.GetFloat(Animator.StringToHash("_bullets")));
        shotgun.ReloadStep();
        Assert.Equal(13, shotgun.currentMagazine);
    }

    // A cutscene throws the sword and catches it (CommPlayerHelper's animation events): the thrown
    // blade is gone afterwards.
    [Fact]
    public void ACaughtSwordLeavesNoThrownBladeBehind()
    {
        WeaponMelee sword = Armed<WeaponMelee>(w => w.boomerangRef = new GameObject("Blade").AddComponent<BoomerangBullet>().gameObject);
        Transform stage = new GameObject("Stage").transform;
        MainPlayer.instance.transform.SetParent(stage, true);
        CommPlayerHelper cutscene = new GameObject("Cutscene").AddComponent<CommPlayerHelper>();
        cutscene.ThrowSword();
        Assert.Equal(2, stage.childCount);
        cutscene.CatchSwordAnimation();
        Frames(1);
        Assert.Equal(1, stage.childCount);
    }

    // Leaving the shop unloads every weapon but the one to hold next (the starting pistol is weapon 1).
    [Theory]
    [InlineData(1, true)]
    [InlineData(3, false)]
    public void ClearingUnusedWeaponsKeepsOnlyTheNextOne(int next, bool kept)
    {
        WeaponBase pistol = Arena.Build().GetCurrentWeapon();
        PlayerDataHelper.instance.ClearUnusedWeaponsData(next, 0);
        Frames(1);
        Assert.Equal(kept, (bool)pistol);
    }
}
