using UnityEngine;
using Xunit;

public class EnemyTests : World
{
    [Fact]
    public void Explore()
    {
        EnemyPositionTool spot = null;
        Host.Build(() =>
        {
            Scenes.BuildGameMaster();
            Scenes.BuildCombatServices();
            new GameObject("Floor").AddComponent<BoxCollider>().size = new Vector3(100f, 1f, 100f);
            Scenes.BuildPlayer(new Vector3(0f, 1.5f, 0f));
            spot = Scenes.BuildEnemySpot(EnemyPositionTool.EnemyType.Enemy_WhiteSuit, new Vector3(0f, 1.5f, 10f));
        });
        Frames(2);
        var e = spot.GetCreatedCharacter().GetComponent<EnemyController>();
        System.Console.WriteLine("XX created: " + e + " hostile " + e.IsOnHostileState() + " time " + MainPlayer.instance.GetTimeLeft());
        for (int i = 0; i < 10; i++) { Frames(30); System.Console.WriteLine("XX hostile " + e.IsOnHostileState() + " time " + MainPlayer.instance.GetTimeLeft() + " pos " + e.transform.position+ " ammo " + e.GetComponent<CharacterArmedShooter>().currentWeapon.currentMagazine); }
    }
}
