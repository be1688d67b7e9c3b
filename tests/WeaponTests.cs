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
}
