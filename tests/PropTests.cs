using UnityEngine;
using Xunit;

public class PropTests : World
{
    [Fact]
    public void AKickOpensTheDoorAndShotsBreakACrateIntoDebris()
    {
        KickableDoor door = null;
        Breakable crate = null;
        Arena.Build(() =>
        {
            door = Scenes.BuildDoor(new Vector3(0f, 2f, 8f));
            crate = Scenes.BuildBreakable(new Vector3(3f, 1f, 4f));
        });
        Frames(2);
        IKickable kickable = Kickable.GetNearestKickable(new Vector3(0f, 1.5f, 6.5f), Vector3.forward, 1.5f);
        Assert.Equal(door.GetComponent<Kickable>(), kickable);
        Assert.Equal(1, kickable.ReceiveKick(666f, new Vector3(0f, 1.5f, 6.5f), CharacterZero.DamageType.Kick, Vector3.forward));
        Assert.True(door.healthCurrent < 0f);
        Assert.False(door.GetComponent<Kickable>().enabled);
        crate.DoDamage(1f, crate.transform.position, CharacterZero.DamageType.Standard, Vector3.forward, null);
        Frames(1);
        Assert.True(crate);
        crate.DoDamage(1f, crate.transform.position, CharacterZero.DamageType.Standard, Vector3.forward, null);
        Frames(1);
        Assert.False(crate);
        Assert.Contains(Object.FindObjectsOfType<Transform>(), t => t.name.StartsWith("Debris Wood") && t.gameObject.activeInHierarchy);
    }
}
