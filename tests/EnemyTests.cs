using UnityEngine;
using Xunit;

public class EnemyTests : World
{
    [Fact]
    public void EnemyAppearsNearThePlayerTurnsHostileOnSightAndShoots()
    {
        EnemyPositionTool spot = null;
        MainPlayer player = Arena.Build(() => spot = Scenes.BuildEnemySpot(EnemyPositionTool.EnemyType.Enemy_WhiteSuit, new Vector3(0f, 1.5f, 58f)));
        Frames(5);
        Assert.Null(spot.GetCreatedCharacter());
        player.transform.position = new Vector3(0f, 1.5f, 50f);
        Frames(5);
        var enemy = (CharacterArmedShooter)spot.GetCreatedCharacter();
        Assert.True(enemy.gameObject.activeInHierarchy);
        Assert.True(enemy.GetComponent<EnemyController>().IsOnHostileState());
        Frames(120);
        Assert.True(enemy.currentWeapon.currentMagazine < 10);
    }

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
        enemy.DoDamage(1f, enemy.headRef.position - Vector3.forward * 0.3f, CharacterZero.DamageType.Standard, Vector3.forward, null);
        Assert.Equal(50f - GameDataHelper.i.headshotDamageMultiplier, enemy.healthCurrent, 3);
        Assert.True(GameDataHelper.i.headshotDamageMultiplier > 1f);
    }
}

public class KillDraftTests : World
{
    [Fact]
    public void Draft()
    {
        MainPlayer player = Arena.Build();
        CharacterArmedShooter enemy = Arena.Enemy("Enemy_WhiteSuit", new Vector3(0f, 1.5f, 6f));
        Frames(1);
        player.SetTimeLeft(5f);
        System.Console.WriteLine("before " + player.GetTimeLeft() + " max " + player.GetMaxTime());
        enemy.DoDamage(10f, enemy.transform.position + Vector3.down * 0.9f, CharacterZero.DamageType.Standard, Vector3.forward, player);
        System.Console.WriteLine("after " + player.GetTimeLeft());
        Frames(2);
        System.Console.WriteLine("alive " + enemy.IsAlive() + " time " + player.GetTimeLeft() + " stats " + ScoreSystem.instance.GetStatsFor(ScoreSystem.ScoreType.Default));
    }
}

public class FloatDraftTests : World
{
    [Fact]
    public void Draft()
    {
        MainPlayer player = null;
        Host.Build(() =>
        {
            Scenes.BuildGameMaster();
            new GameObject("Floor").AddComponent<BoxCollider>().size = new Vector3(200f, 1f, 200f);
            player = Scenes.BuildPlayer(new Vector3(0f, 0.5f, 0f));
        });
        var cc = player.GetComponent<CharacterController>();
        System.Console.WriteLine("built y " + player.transform.position.y + " c " + cc.center + " h " + cc.height + " b " + cc.bounds.min + cc.bounds.max);
        for (int i = 0; i < 4; i++)
        {
            System.Console.WriteLine("y " + player.transform.position.y + " cam " + player.cameraControl.transform.position.y + " grounded " + player.GetComponent<CharacterController>().isGrounded);
            Frames(1);
        }
    }
}
