/*
 * Tests enemy behaviour in a built arena. It covers spawning from a placement spot as the player
 * closes in, hostility and firing, body and head damage, boss damage caps, kills paid out as
 * seconds of time, explosive ammo and the collider shrink on death. Each test builds its scene
 * through Arena, Scenes or Host and advances the game with Frames. It then reads fields on the
 * CharacterArmedShooter it placed, and most tests run one frame between that setup and the hit.
 */
using UnityEngine;
using Xunit;

public class EnemyTests : World
{
    [Fact]
    public void EnemyAppearsNearThePlayerTurnsHostileOnSightAndShoots()
    {
        // Assigned inside the build callback, so it holds the spot only after Arena.Build has run
        // that callback.
        EnemyPositionTool spot = null;
        MainPlayer player = Arena.Build(() => spot = Scenes.BuildEnemySpot(EnemyPositionTool.EnemyType.Enemy_WhiteSuit, new Vector3(0f, 1.5f, 58f)));
        Frames(5);
        var enemy = (CharacterArmedShooter)spot.GetCreatedCharacter();
        // With the player still at its build position, the created enemy exists but is inactive.
        // Moving the player to z 50, 8 units short of the spot, activates it within five frames.
        Assert.False(enemy.gameObject.activeInHierarchy);
        player.transform.position = new Vector3(0f, 1.5f, 50f);
        Frames(5);
        Assert.True(enemy.gameObject.activeInHierarchy);
        Assert.True(enemy.GetComponent<EnemyController>().IsOnHostileState());
        // 120 frames give the hostile enemy time to fire. A magazine count below 10 is taken as
        // proof that at least one shot left the weapon.
        Frames(120);
        Assert.True(enemy.currentWeapon.currentMagazine < 10);
    }

    /// <summary>
    /// Rows: a normal enemy at 10 loses the full 1 and keeps 9. A boss at 100 hit for 50 keeps
    /// 66.5, so that big hit costs only 33.5. A boss hit for 20 keeps 80, so the smaller hit passes
    /// in full.
    /// </summary>
    [Theory]
    [InlineData(false, 10f, 1f, 9f)]
    [InlineData(true, 100f, 50f, 66.5f)]
    [InlineData(true, 100f, 20f, 80f)]
    public void BodyHitsLoseTheirDamageAndBossesCapBigHits(bool boss, float health, float damage, float left)
    {
        Arena.Build();
        CharacterArmedShooter enemy = Arena.Enemy("Enemy_WhiteSuit", new Vector3(0f, 1.5f, 30f));
        enemy.isBoss = boss;
        enemy.healthCurrent = health;
        Frames(1);
        // The hit point is 0.9 below the enemy's origin, in the body rather than at the head.
        enemy.DoDamage(damage, enemy.transform.position + Vector3.down * 0.9f, CharacterZero.DamageType.Standard, Vector3.forward, null);
        Assert.Equal(left, enemy.healthCurrent, 3);
    }

    [Fact]
    public void HeadshotMultipliesDamage()
    {
        Arena.Build();
        CharacterArmedShooter enemy = Arena.Enemy("Enemy_WhiteSuit", new Vector3(0f, 1.5f, 30f));
        enemy.healthCurrent = 50f;
        Frames(1);
        // The hit lands 0.3 back from the head reference against the shot's forward direction, so
        // it counts as a headshot.
        enemy.DoDamage(1f, enemy.headRef.position - Vector3.forward * 0.3f, CharacterZero.DamageType.Standard, Vector3.forward, null);
        // A 1-point hit costs exactly the multiplier, e.g. 50 minus the multiplier. The next
        // assert requires the multiplier to exceed 1, so a multiplier of 1 cannot pass unnoticed.
        Assert.Equal(50f - GameDataHelper.i.headshotDamageMultiplier, enemy.healthCurrent, 3);
        Assert.True(GameDataHelper.i.headshotDamageMultiplier > 1f);
    }

    static void SetScore(ScoreSystem.ScoreType type, float seconds)
    {
        // Changes the first scoreData entry of that type, so kills later in the test grant the
        // given seconds.
        System.Array.Find(ScoreSystem.instance.scoreData, d => d.scoreType == type).scoreGranted = seconds;
    }

    // A shot at eye height hits the head of an enemy on the floor, the body of one on a box; on
    // normal difficulty a plain kill grants a second less than its table value.
    [Theory]
    [InlineData(false, ScoreSystem.ScoreType.Default, 2f)]
    [InlineData(true, ScoreSystem.ScoreType.Headshot, 5f)]
    public void AShotKillGrantsItsScoreInSeconds(bool headshot, ScoreSystem.ScoreType type, float seconds)
    {
        MainPlayer player = PauseCheatTests.StartRun(Scenes.Stage3);
        SetScore(ScoreSystem.ScoreType.Default, 3f);
        SetScore(ScoreSystem.ScoreType.Headshot, 5f);
        // BaseKill is zeroed so that only the Default or Headshot value adds time.
        SetScore(ScoreSystem.ScoreType.BaseKill, 0f);
        Host.Build(() =>
        {
            GameObject box = new GameObject("Box");
            box.transform.position = new Vector3(0f, 0f, 6f);
            // For a headshot the box has zero height and the enemy stands at y 1. Otherwise a
            // 2-high box lifts the enemy to y 2.
            box.AddComponent<BoxCollider>().size = new Vector3(2f, headshot ? 0f : 2f, 2f);
        });
        CharacterArmedShooter enemy = Arena.Enemy("Enemy_WhiteSuit", new Vector3(0f, headshot ? 1f : 2f, 6f));
        enemy.healthCurrent = 1f;
        Frames(60);
        // Time is pinned to 3 just before the shot. The expected totals are 3 + 2 = 5 for a plain
        // kill (table 3 minus one second) and 3 + 5 = 8 for a headshot.
        player.SetTimeLeft(3f);
        // Holding the left button for two frames fires one shot after 60 frames of setup.
        Host.SetMouseButton(0, true);
        Frames(2);
        Host.SetMouseButton(0, false);
        Frames(3);
        Assert.False(enemy.IsAlive());
        Assert.Equal(1, ScoreSystem.instance.GetStatsFor(type));
        Assert.Equal(3f + seconds, player.GetTimeLeft(), 0.1f);
    }

    // With the explosive ammo perk sure to roll, a player bullet deals ten times its damage, or only
    // twice against a resistant target, and its blast adds its 2 by distance (0.41 from the enemy in a radius of 2: 1.588).
    [Theory]
    [InlineData(false, 87.412f)]
    [InlineData(true, 95.412f)]
    public void ExplosiveBulletsHitResistantTargetsLess(bool resistant, float left)
    {
        Arena.Build();
        // Worked numbers: 99 - 10 - 1.588 = 87.412 for a plain target, and 99 - 2 - 1.588 = 95.412
        // for a resistant one.
        PlayerDataHelper.instance.currentUpgrades.Add(new IncrementalUpgradeSet(PlayerDataHelper.IncrementalUpgrades.explosiveAmmo, 100));
        CharacterArmedShooter enemy = Arena.Enemy("Enemy_WhiteSuit", new Vector3(10f, 1.5f, 5f));
        enemy.healthCurrent = 99f;
        enemy.isDamageBonusResistant = resistant;
        Frames(1);
        // A player bullet (second argument true) of damage 1 starts at the enemy's x, 4 units
        // short of it along z and 0.1 above its origin.
        Host.Build(() => Scenes.BuildBullet("Shot", true, 1f).transform.position = new Vector3(10f, 1.6f, 1f));
        Frames(5);
        Assert.Equal(left, enemy.healthCurrent, 3);
    }

    // An enemy killed while ducked (as a sniper's SetCharHeight sets it) shrinks its collider to 30%
    // of the height it had.
    [Fact]
    public void AKilledEnemyShrinksFromTheHeightLastSet()
    {
        Arena.Build();
        CharacterArmedShooter enemy = Arena.Enemy("Enemy_WhiteSuit", new Vector3(0f, 1.5f, 30f));
        Frames(1);
        // This call sets height 1 as the last height, so the death shrink gives 0.3 and not 30% of
        // the standing height.
        enemy.SetCharHeight(1f, -0.45f);
        // The 10-point hit is expected to kill; ten frames give the shrink time to apply.
        enemy.DoDamage(10f, enemy.transform.position, CharacterZero.DamageType.Standard, Vector3.forward, null);
        Frames(10);
        Assert.Equal(0.3f, enemy.GetComponent<CharacterController>().height, 3);
    }
}
