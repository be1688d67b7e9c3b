/*
 * xUnit tests of the player's car, run in scenes built in code. BuildCar wires a car with its
 * panels, a seat, a steering wheel and a restart cutscene, and each test then starts a run, waits
 * frames and presses keys. One test steers, deals damage and checks that a broken car restarts;
 * the other checks that a kick leaves an attached part in place.
 */
using UnityEngine;
using UnityEngine.Events;
using Xunit;

public class CarTests : World
{
    // The car scene: the seat the player rides in, the car with its panels, and a restart cutscene whose event restarts the car.
    static PlayerCarMode BuildCar()
    {
        // Declared outside the build callback so the callback can set it and the method can return
        // it.
        PlayerCarMode mode = null;
        Host.Build(() =>
        {
            GameObject car = Node("Car");
            car.AddComponent<Animator>();
            PlayerCar playerCar = car.AddComponent<PlayerCar>();
            playerCar.girlAnimator = Node("Girl", car.transform).AddComponent<Animator>();
            playerCar.timeText = Node("TimeText", car.transform).AddComponent<TMPro.TextMeshPro>();
            playerCar.offlinePanel = Node("Offline", car.transform);
            playerCar.onlinePanel = Node("Online", car.transform);
            playerCar.steeringArm = Node("SteeringArm", car.transform);
            playerCar.subtitleHpr = Node("Subtitle", car.transform).AddComponent<TextAnimated>();
            GameObject restart = Node("CarRestart", car.transform);
            // The cutscene object and its parts start inactive.
            restart.SetActive(false);
            GameObject wait = Node("Wait", restart.transform);
            wait.SetActive(false);
            wait.AddComponent<CS_Helper>().orders = new[] { new CS_Order { orderType = CS_Order.OrderType.waitTime, code = 0.5f } };
            GameObject part = Node("Restart", restart.transform);
            part.SetActive(false);
            CS_Event restartEvent = part.AddComponent<CS_Event>();
            restartEvent.eventToTrigger = new UnityEvent();
            // The listener is bound by method name, so renaming RestartCar on PlayerCar silently
            // breaks this wiring.
            restartEvent.eventToTrigger.AddPersistentListener(playerCar, "RestartCar");
            IngameCutscene cutscene = restart.AddComponent<IngameCutscene>();
            // The order sets the sequence: the 0.5 wait part runs before the part that fires
            // RestartCar.
            cutscene.cutsceneParts = new[] { wait, part };
            // Empty arrays rather than null, as the cutscene is given nothing to restart.
            cutscene.restartParts = new GameObject[0];
            cutscene.restartables = new Restartables[0];
            cutscene.showWidebars = false;
            playerCar.carRestartAnimation = cutscene;
            mode = Node("CarMode").AddComponent<PlayerCarMode>();
            mode.carObject = car;
            mode.carObjectSeat = Node("Seat", car.transform).transform;
            mode.steeringWheelControler = Node("Wheel", car.transform).AddComponent<TempSteeringWheelAnimControler>();
            mode.steeringWheelControler.gameObject.AddComponent<Animator>();
            mode.enableDuringControl = new GameObject[0];
        });
        return mode;
    }

    [Fact]
    public void CarSteersFromInputPassesDamageOnAndRestartsWhenBroken()
    {
        MainPlayer player = PauseCheatTests.StartRun();
        // The HUD's arrow template, as the HUD holds it.
        InGameHud.instance.damageIndicator.indicatorRef.AddComponent<DamageScreenIndicator>();
        PlayerCarMode mode = BuildCar();
        PassDamageToPlayer target = null;
        Host.Build(() => target = Node("CarBody").AddComponent<PassDamageToPlayer>());
        // Five frames let the car mode seat the player before the parent check.
        Frames(5);
        Assert.Same(mode.carObjectSeat, player.transform.parent);
        Host.Press(KeyCode.D);
        Frames(30);
        Host.Release(KeyCode.D);
        // Holding D for 30 frames must move the car's local z to between -2 and -1.
        Assert.InRange(mode.carObject.transform.localPosition.z, -2f, -1f);
        float left = player.GetTimeLeft();
        // Damage of 2 on the body must come off the player's time left.
        target.DoDamage(2f, Vector3.zero, CharacterZero.DamageType.Standard, Vector3.forward);
        Assert.True(player.GetTimeLeft() < left);
        // Damage of 20 must break the car, which shows the offline panel within 2 frames.
        target.DoDamage(20f, Vector3.zero, CharacterZero.DamageType.Standard, Vector3.forward);
        Frames(2);
        Assert.False(PlayerCar.IsAliveAndWell());
        Assert.True(PlayerCar.instance.offlinePanel.activeSelf);
        // Forty frames give the restart cutscene, with its 0.5 wait, room to reach RestartCar.
        Frames(40);
        Assert.True(PlayerCar.IsAliveAndWell());
        Assert.True(PlayerCar.instance.steeringArm.activeSelf);
        Assert.True(player.IsAlive());
    }

    // The kick key (Q) ejects car parts only in debug builds: in a normal build a kick leaves the car's door on.
    [Fact]
    public void KickInANormalBuildLeavesTheCarPartsOn()
    {
        PauseCheatTests.StartRun();
        PlayerCarMode mode = BuildCar();
        DestroyableCarParts door = null;
        Host.Build(() =>
        {
            door = Node("Door", mode.carObject.transform).AddComponent<DestroyableCarParts>();
            door.gameObject.AddComponent<Rigidbody>();
            // The door is given 3 hp and a trash holder to go to if ejected.
            door.hp = 3;
            door.trashHolder1 = Node("Trash").transform;
        });
        Frames(5);
        PauseCheatTests.Press(KeyCode.Q);
        Assert.Equal("Car", door.transform.parent.name);
        // A freshly added Rigidbody is not kinematic, so this checks that the attached door is
        // held kinematic.
        Assert.True(door.GetComponent<Rigidbody>().isKinematic);
    }
}
