/*
 * Tests props and hazards, built in an empty arena or placed into a started run: kickable and
 * chained doors, breakable crates and chains, hazard floors, a background hazard, force fields
 * keyed to enemies, kicked loose objects, cans and lights that flicker. Objects are built inside
 * Arena.Build or Host.Build, and frames are stepped so their updates and triggers run. The results
 * are then read back from health, enabled flags, animator parameters, score stats, rigidbody
 * velocity and raycasts.
 */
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
            // The door stands at z 8. The kick probe below starts at z 6.5 and reaches 1.5
            // forward, so it ends at the door.
            door = Scenes.BuildDoor(new Vector3(0f, 2f, 8f));
            crate = Scenes.BuildBreakable(new Vector3(3f, 1f, 4f));
        });
        Frames(2);
        IKickable kickable = Kickable.GetNearestKickable(new Vector3(0f, 1.5f, 6.5f), Vector3.forward, 1.5f);
        Assert.Equal(door.GetComponent<Kickable>(), kickable);
        // A return of 1 means the kick went through. With 666 damage the door's health drops below
        // zero, and its Kickable is disabled so it cannot be kicked again.
        Assert.Equal(1, kickable.ReceiveKick(666f, new Vector3(0f, 1.5f, 6.5f), CharacterZero.DamageType.Kick, Vector3.forward));
        Assert.True(door.healthCurrent < 0f);
        Assert.False(door.GetComponent<Kickable>().enabled);
        // The first point of damage leaves the crate standing and the second destroys it, so the
        // crate from BuildBreakable takes exactly two hits.
        crate.DoDamage(1f, crate.transform.position, CharacterZero.DamageType.Standard, Vector3.forward, null);
        Frames(1);
        Assert.True(crate);
        crate.DoDamage(1f, crate.transform.position, CharacterZero.DamageType.Standard, Vector3.forward, null);
        Frames(1);
        Assert.False(crate);
        // The destroyed crate leaves active objects whose names start with "Debris Wood".
        Assert.Contains(Object.FindObjectsOfType<Transform>(), t => t.name.StartsWith("Debris Wood") && t.gameObject.activeInHierarchy);
    }

    // A door held shut by two chains: kicks only knock until the last chain breaks.
    [Fact]
    public void AChainedDoorRefusesKicksUntilItsChainsBreak()
    {
        LockedKickableDoor door = null;
        Breakable[] chains = new Breakable[2];
        Arena.Build(() =>
        {
            GameObject go = new GameObject("LockedDoor");
            go.transform.position = new Vector3(0f, 2f, 8f);
            go.AddComponent<BoxCollider>().size = new Vector3(2f, 3f, 0.2f);
            go.AddComponent<Animator>();
            go.AddComponent<Kickable>();
            door = go.AddComponent<LockedKickableDoor>();
            // The lock is a breakable at the door's origin, parented to the door like the chains.
            door.doorLock = Scenes.BuildBreakable(Vector3.zero, go.transform);
            for (int i = 0; i < chains.Length; i++)
            {
                // Chains sit at x 0 and x 1, just in front of the door.
                chains[i] = Scenes.BuildBreakable(new Vector3(i, 2f, 7.8f), go.transform);
            }
            door.chains = chains;
        });
        Frames(2);
        Kickable kickable = door.GetComponent<Kickable>();
        // While the chains hold, the kick returns -1 and the Kickable stays enabled.
        Assert.Equal(-1, kickable.ReceiveKick(666f, new Vector3(0f, 1.5f, 7f), CharacterZero.DamageType.Kick, Vector3.forward));
        Assert.True(kickable.enabled);
        // Five damage breaks a chain. With one chain still whole, the door stays kickable and
        // shut.
        chains[0].DoDamage(5f, chains[0].transform.position, CharacterZero.DamageType.Standard, Vector3.forward, null);
        Frames(1);
        Assert.True(kickable.enabled);
        chains[1].DoDamage(5f, chains[1].transform.position, CharacterZero.DamageType.Standard, Vector3.forward, null);
        Frames(1);
        Assert.False(kickable.enabled);
        // Opening is shown by the animator's setOpen flag.
        Assert.True(door.GetComponent<Animator>().GetBool("setOpen"));
    }

    // A shock or fall floor kills an enemy stepping on it at once; fire burns it every second.
    [Theory]
    [InlineData(CharacterZero.DamageType.Shock, 10f, ScoreSystem.ScoreType.Shocker)]
    [InlineData(CharacterZero.DamageType.Fall, 10f, ScoreSystem.ScoreType.SeeYa)]
    [InlineData(CharacterZero.DamageType.Fire, 2f, ScoreSystem.ScoreType.Default)]
    public void HazardFloorsKillOrHurtWhatStandsOnThem(CharacterZero.DamageType type, float damageIn90Frames, ScoreSystem.ScoreType score)
    {
        HazardEletricFloor floor = null;
        Arena.Build(() => floor = Scenes.BuildShockFloor(new Vector3(10f, 0.75f, 10f)));
        // One shock-floor builder serves all three cases: only the damage type changes.
        floor.damageType = type;
        // The enemy stands at the floor's x and z, just above its surface height of 0.75.
        CharacterArmedShooter enemy = Arena.Enemy("Enemy_WhiteSuit", new Vector3(10f, 1.5f, 10f));
        // Health is set to what the floor must deal within 90 frames, so death shows the floor's
        // damage rate.
        enemy.healthCurrent = damageIn90Frames;
        Frames(90);
        Assert.False(enemy.IsAlive());
        // Exactly one kill is credited to the score type that belongs to this hazard.
        Assert.Equal(1, ScoreSystem.instance.GetStatsFor(score));
    }

    // A fan on the hazard layer that kills on contact: the player walking into it dies.
    [Fact]
    public void ABackgroundHazardHurtsThePlayerWalkingIntoIt()
    {
        MainPlayer player = PauseCheatTests.StartRun();
        Host.Build(() =>
        {
            GameObject go = new GameObject("Fan");
            go.layer = Scenes.LayerHazard;
            // The fan's 4 by 4 box starts 3 units ahead, in the player's forward path.
            go.transform.position = player.transform.position + Vector3.forward * 3f;
            go.AddComponent<BoxCollider>().size = new Vector3(4f, 4f, 1f);
            BgHazard fan = go.AddComponent<BgHazard>();
            fan.damageToPlayerContact = 1f;
            // Pushing is turned off, so the player walks into the fan rather than being knocked
            // away first.
            fan.playerInstaKillLike = true;
            fan.pushPlayerByForce = false;
        });
        Host.Press(KeyCode.W);
        Frames(90);
        Host.Release(KeyCode.W);
        Assert.False(player.IsAlive());
    }

    // A force field keyed to an enemy and to a spot's enemy (spawned later, as the player comes near)
    // stays shut until both are dead.
    [Fact]
    public void AForceFieldOpensWhenItsKeyEnemiesDie()
    {
        ForceField field = null;
        EnemyPositionTool spot = null;
        MainPlayer player = Arena.Build(() =>
        {
            // The spot lies at z 60, so its enemy is not created while the player is near the
            // start.
            spot = Scenes.BuildEnemySpot(EnemyPositionTool.EnemyType.Enemy_BlackSuit, new Vector3(3f, 1.5f, 60f));
            GameObject go = new GameObject("ForceField");
            go.transform.position = new Vector3(0f, 2f, 10f);
            go.AddComponent<BoxCollider>().size = new Vector3(8f, 4f, 0.2f);
            field = go.AddComponent<ForceField>();
            field.enemyPT_Refs = new System.Collections.Generic.List<EnemyPositionTool> { spot };
            field.enemyKey = new System.Collections.Generic.List<CharacterZero> { Arena.Enemy("Enemy_WhiteSuit", new Vector3(-3f, 1.5f, 14f)) };
        });
        CharacterZero first = field.enemyKey[0];
        Collider wall = field.GetComponent<Collider>();
        // With only the first key dead, the wall stays up because the spot's enemy is still to
        // come.
        first.DoDamage(10f, first.transform.position, CharacterZero.DamageType.Standard, Vector3.forward, null);
        Frames(2);
        Assert.True(wall.enabled);
        // Moving the player to z 30 brings the spot near enough to create its enemy.
        player.transform.position = new Vector3(0f, 1.5f, 30f);
        Frames(2);
        CharacterZero second = spot.GetCreatedCharacter();
        second.DoDamage(10f, second.transform.position, CharacterZero.DamageType.Standard, Vector3.forward, null);
        Frames(2);
        Assert.False(wall.enabled);
    }

    // A regular floor's force field holds back the player walking at it, while the player's shots pass
    // through to its key enemies.
    [Fact]
    public void AForceFieldStopsThePlayerButNotItsShots()
    {
        MainPlayer player = PauseCheatTests.StartRun(Scenes.Stage3);
        // The player starts at x 11, and D walks toward positive x, into the field.
        player.transform.position = new Vector3(11f, player.transform.position.y, 8f);
        Host.Press(KeyCode.D);
        Frames(120);
        Host.Release(KeyCode.D);
        // The player moved a little but was stopped short of 14.
        Assert.InRange(player.transform.position.x, 11.5f, 14f);
        ForceField field = Object.FindObjectOfType<ForceField>();
        Vector3 enemy = field.enemyKey[0].transform.position;
        RaycastHit hit;
        // A ray on the player-bullet mask toward the key enemy hits the enemy first, so the field
        // does not block that mask.
        Assert.True(Physics.Raycast(player.transform.position, enemy - player.transform.position, out hit, 20f, Scenes.PlayerBulletMask));
        Assert.Equal(field.enemyKey[0].gameObject, hit.collider.gameObject);
    }

    // A kicked loose object flies off along the kick with a random upward part between 1 and 2,
    // scaled by 5.
    [Fact]
    public void AKickedLooseObjectFliesUpAtARandomPitch()
    {
        Kickable box = null;
        Arena.Build(() =>
        {
            box = new GameObject("Box").AddComponent<Kickable>();
            box.gameObject.AddComponent<Rigidbody>();
            box.gameObject.AddComponent<BoxCollider>();
        });
        Vector3 velocity = Vector3.zero;
        // Up to three kicks are tried. A draw at the bottom of the range gives y exactly 5, which
        // the bound below rejects.
        for (int i = 0; i < 3 && velocity.y <= 5f; i++)
        {
            box.ReceiveKick(1f, box.transform.position, CharacterZero.DamageType.Kick, Vector3.forward);
            velocity = box.GetComponent<Rigidbody>().velocity;
        }
        // The forward part, 1, is scaled by 5.
        Assert.Equal(5f, velocity.z);
        Assert.InRange(velocity.y, 5.001f, 10f);
    }

    // A can takes a bullet without losing health.
    [Fact]
    public void ACanShrugsOffBullets()
    {
        CharacterCan can = null;
        Arena.Build(() =>
        {
            can = new GameObject("Can").AddComponent<CharacterCan>();
            can.transform.position = new Vector3(10f, 1.5f, 5f);
            can.gameObject.AddComponent<BoxCollider>();
        });
        // The shot starts 4 units short of the can on z, in line with it. Five frames give it time
        // to reach the can.
        Host.Build(() => Scenes.BuildBullet("Shot", true, 1f).transform.position = new Vector3(10f, 1.5f, 1f));
        Frames(5);
        // Health stays at 1 after the hit.
        Assert.Equal(1f, can.healthCurrent);
    }

    // A lamp going out makes every global light flicker for one second, however many there are.
    [Fact]
    public void ALampGoingOutMakesEveryLightFlickerForASecond()
    {
        LightFlickerEffect[] lights = new LightFlickerEffect[3];
        GameObject lamp = null;
        Host.Build(() =>
        {
            lamp = new GameObject("Lamp");
            lamp.AddComponent<FlickGlobalLightsOnDestruction>();
            for (int i = 0; i < lights.Length; i++)
            {
                lights[i] = new GameObject("Light").AddComponent<LightFlickerEffect>();
                // The lights start disabled, so finding them enabled shows that the flicker began.
                lights[i].enabled = false;
                lights[i].gameObject.AddComponent<GlobalLightFlicker>();
            }
        });
        Object.Destroy(lamp);
        // Fifty frames is still inside the one second; seventy is past it, when every light is off
        // again.
        Frames(50);
        Assert.All(lights, l => Assert.True(l.enabled));
        Frames(20);
        Assert.All(lights, l => Assert.False(l.enabled));
    }
}
