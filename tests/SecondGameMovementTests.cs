/*
 * Drives the second game's first-person movement with simulated keys and mouse. BuildPlayer stands
 * a CharacterController over a 100 by 100 floor, with an xRotation child carrying the camera.
 * PlayerMovement, PlayerCameraRotation and PlayerClimb are wired to those transforms. Tests press
 * keys through Host or PauseCheatTests.Press, step frames, and read position, controller height,
 * rotation and animator flags. The billboard, slide-raycast and view-area tests build their own
 * scenes.
 */
using _000_Game;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

// The second game's movement: keys and mouse into PlayerMovement, the camera and the climb, the camera system and the billboards.
public class SecondGameMovementTests : World
{
    /// <summary>
    /// The ledge is put on layer 15, the only layer in PlayerClimb's ray mask.
    /// </summary>
    const int LedgeLayer = 15;
    /// <summary>
    /// xRotation takes the yaw under the player, and yRotation is the camera beneath it, which
    /// takes the pitch.
    /// </summary>
    CharacterController controller;
    Transform xRotation, yRotation;

    void BuildPlayer(Vector3 position)
    {
        Host.Build(() =>
        {
            // A 1-unit-thick box centred at y −0.5 puts the floor's top at y 0, where a
            // default-height controller settles at y 1.
            var floor = Node("Floor").AddComponent<BoxCollider>();
            floor.size = new Vector3(100f, 1f, 100f);
            floor.transform.position = new Vector3(0f, -0.5f, 0f);
            Node("ActionLines").AddComponent<CanvasGroup>().gameObject.AddComponent<PlayerActionLineEffect>();
            controller = Node("Player").AddComponent<CharacterController>();
            controller.transform.position = position;
            controller.gameObject.AddComponent<Animator>();
            xRotation = Node("xRotation", controller.transform).transform;
            yRotation = Node("Camera", xRotation).AddComponent<Camera>().transform;
            Scenes.SetField(controller.gameObject.AddComponent<PlayerMovement>(), "xRotation", xRotation);
            var look = controller.gameObject.AddComponent<PlayerCameraRotation>();
            Scenes.SetField(look, "xRotationRef", xRotation);
            Scenes.SetField(look, "yRotationRef", yRotation);
            Scenes.SetField(look, "mouseSensitivity", 60f);
            var climb = controller.gameObject.AddComponent<PlayerClimb>();
            Scenes.SetField(climb, "playerRotationReference", xRotation);
            // The climb ray reaches 1.5 units, so only a ledge close in front is found.
            Scenes.SetField(climb, "rayDistance", 1.5f);
            Scenes.SetField(climb, "layerMask", (LayerMask)(1 << LedgeLayer));
        });
    }

    [Fact]
    public void KeysAndMouseMoveLookJumpDashAndCrouch()
    {
        // Starting at y 3, 60 frames let the player fall and land at y 1.
        BuildPlayer(new Vector3(0f, 3f, 0f));
        Frames(60);
        Assert.Equal(1f, controller.transform.position.y, 1);
        Assert.True(controller.isGrounded);

        // Thirty frames of W cover about 6 units along z and set IsWalking.
        Host.Press(KeyCode.W);
        Frames(30);
        Assert.Equal(6f, controller.transform.position.z, 0);
        Assert.True(controller.GetComponent<Animator>().GetBool("IsWalking"));

        // 900 by 300 pixels at sensitivity 60 turn the yaw 90 degrees right and the pitch 30 up.
        Host.SetMouseDelta(new Vector2(900f, 300f));
        Frames(30);
        Assert.Equal(90f, xRotation.eulerAngles.y, 1);
        Assert.Equal(330f, yRotation.eulerAngles.x, 1);
        // Once turned 90 degrees right, W walks along +x, adding about 6 there.
        Assert.Equal(6f, controller.transform.position.x, 0);

        float x = controller.transform.position.x;
        // Eleven frames of dash with W held carry the player more than 10 units further along x.
        PauseCheatTests.Press(KeyCode.LeftShift);
        Frames(11);
        Assert.True(controller.transform.position.x - x > 10f, "dash from " + x + " to " + controller.transform.position.x);
        Host.Release(KeyCode.W);
        Frames(1);
        Assert.False(controller.GetComponent<Animator>().GetBool("IsWalking"));

        // Nine frames after Space the player is above y 2. After landing, 29 frames of C shrink
        // the controller to height 1.
        PauseCheatTests.Press(KeyCode.Space);
        Frames(9);
        Assert.True(controller.transform.position.y > 2f, "jump at " + controller.transform.position.y);
        Frames(60);
        PauseCheatTests.Press(KeyCode.C);
        Frames(29);
        Assert.Equal(1f, controller.height);
    }

    // The older movement component walks by the same keys.
    [Fact]
    public void TheBackupMovementWalksByTheKeys()
    {
        // No floor is built, so only the distance along z is checked.
        Host.Build(() =>
        {
            controller = Node("Player").AddComponent<CharacterController>();
            controller.gameObject.AddComponent<Animator>();
            controller.gameObject.AddComponent<PlayerMovement_bkp>();
        });
        Host.Press(KeyCode.W);
        Frames(30);
        Assert.Equal(6f, controller.transform.position.z, 0);
        Assert.True(controller.GetComponent<Animator>().GetBool("IsWalking"));
    }

    // A slide while walking lowers the player to the slide height, then stands it back up.
    [Fact]
    public void ASlideLowersThePlayerAndThenStandsItBackUp()
    {
        BuildPlayer(new Vector3(0f, 1f, 0f));
        Host.Build(() =>
        {
            PlayerMovement movement = controller.GetComponent<PlayerMovement>();
            // The slide needs its reference transform and raycast group set before Control is
            // pressed.
            Scenes.SetField(movement, "referenceSlide", Node("SlideReference", controller.transform).transform);
            Scenes.SetField(movement, "raycastGroup", Node("SlideRaycasts", controller.transform).AddComponent<CastRaycastGroup>());
        });
        Host.Press(KeyCode.W);
        Frames(5);
        // Control while walking slides; the lowest height over 20 frames is 1, and 20 frames later
        // it is back to 2.
        Host.Press(KeyCode.LeftControl);
        float lowest = controller.height;
        for (int i = 0; i < 20; i++)
        {
            Frames(1);
            lowest = Mathf.Min(lowest, controller.height);
        }
        Assert.Equal(1f, lowest, 2);
        Frames(20);
        Assert.Equal(2f, controller.height);
    }

    [Fact]
    public void AJumpForwardAtALedgeClimbsOntoItsEdge()
    {
        BuildPlayer(new Vector3(0f, 1f, 0f));
        Host.Build(() =>
        {
            var ledge = Node("Ledge").AddComponent<BoxCollider>();
            ledge.gameObject.layer = LedgeLayer;
            ledge.size = new Vector3(4f, 2f, 1f);
            // A box 2 high centred at y 3.5 has its top at 4.5 and its near face at z 1.5; the
            // Edge child sits at world (0, 4.5, 2).
            ledge.transform.position = new Vector3(0f, 3.5f, 2f);
            Node("Edge", ledge.transform).transform.localPosition = new Vector3(0f, 1f, 0f);
            ledge.gameObject.AddComponent<ClimbEdge>();
        });
        Frames(1);
        PlayerClimb climb = controller.GetComponent<PlayerClimb>();
        Animator animator = controller.GetComponent<Animator>();
        Host.AddStateBehaviour(animator, new OnClimbStartBehaviour(), "ClimbStart");
        Host.AddStateBehaviour(animator, new OnClimbUpBehaviour(), "ClimbUp");
        Host.Press(KeyCode.W);
        PauseCheatTests.Press(KeyCode.Space);
        // Forward and jump: within four frames the ray finds the ledge, the controller is switched
        // off and Climb is set.
        Frames(4);
        Assert.False(controller.enabled);
        Assert.True(animator.GetBool("Climb"));

        // With percent at 1, each climb state finishes in one frame: ClimbStart lifts to y 5.5,
        // and ClimbUp puts the player on the edge point.
        Scenes.SetField(climb, "percent", 1f);
        animator.Play("ClimbStart");
        Frames(1);
        Assert.Equal(5.5f, controller.transform.position.y);
        animator.Play("ClimbUp");
        Frames(1);
        Assert.Equal(new Vector3(0f, 4.5f, 2f), controller.transform.position);
        // Leaving the climb states for Idle switches the controller back on.
        animator.Play("Idle");
        Assert.True(controller.enabled);
    }

    [Fact]
    public void ADashCutShortByAWallEndsAndTheNextDashWorks()
    {
        BuildPlayer(new Vector3(0f, 1f, 0f));
        Host.Build(() =>
        {
            var wall = Node("Wall").AddComponent<BoxCollider>();
            wall.size = new Vector3(10f, 4f, 1f);
            // A wall 1 thick centred at z 4 has its near face at z 3.5, so a dash along +z must
            // stop short of z 3.
            wall.transform.position = new Vector3(0f, 2f, 4f);
        });
        Frames(1);
        Host.Press(KeyCode.W);
        Frames(1);
        PauseCheatTests.Press(KeyCode.LeftShift);
        Frames(10);
        Assert.True(controller.transform.position.z < 3f, "dash through the wall to " + controller.transform.position.z);

        // Past the 2 s cooldown, a dash back away from the wall covers its full distance.
        Frames(130);
        Host.Release(KeyCode.W);
        Host.Press(KeyCode.S);
        Frames(1);
        PauseCheatTests.Press(KeyCode.LeftShift);
        Frames(11);
        // The dash back along −z carries the player past z −5.
        Assert.True(controller.transform.position.z < -5f, "dash back from the wall to " + controller.transform.position.z);
    }

    /// <summary>
    /// The enemy sits at the origin. Each row puts the first camera on one side and expects the
    /// sprite index axisDir / 22.5 out of 16: 180 gives 8, 90 gives 4, 270 gives 12 and 0 gives 0.
    /// </summary>
    [Theory]
    [InlineData(0f, 5f, 180f, 8)]
    [InlineData(5f, 0f, 90f, 4)]
    [InlineData(-5f, 0f, 270f, 12)]
    [InlineData(0f, -5f, 0f, 0)]
    public void BillboardsFollowTheCameraTheSystemHandsOn(float x, float z, float axisDir, int axisIndex)
    {
        Camera first = null, second = null;
        Animator enemy = null;
        SpriteRenderer sprite = null;
        BillboardSimple billboard = null;
        var sprites = SecondGame.Asset<EnemyAxisSpriteChangerScriptable>(s =>
        {
            s.arrSprites = new AxisSpriteConfiguration[16];
            for (int i = 0; i < 16; i++)
            {
                s.arrSprites[i] = new AxisSpriteConfiguration { sprites = SecondGame.Spr("Axis" + i + "_", 1) };
            }
        });
        Host.Build(() =>
        {
            Node("EventManager").AddComponent<EventManager>();
            first = Node("FirstCamera").AddComponent<Camera>();
            first.transform.position = new Vector3(x, 0f, z);
            // The 30-degree yaw is what the billboard copies.
            first.transform.rotation = Quaternion.Euler(0f, 30f, 0f);
            second = Node("SecondCamera").AddComponent<Camera>();
            second.transform.position = new Vector3(0f, 0f, -5f);
            Scenes.SetField(Node("CameraSystem").AddComponent<CameraSystemManager>(), "currentCamera", first);
            enemy = Node("Enemy").AddComponent<Animator>();
            enemy.gameObject.AddComponent<EnemyEightAxisSpriteRotationAnimator>();
            sprite = Node("Sprite", enemy.transform).AddComponent<SpriteRenderer>();
            Scenes.SetField(enemy.gameObject.AddComponent<EnemyEightAxisSpriteRotationArray>(), "spritesScriptable", sprites);
            billboard = Node("Billboard").AddComponent<BillboardSimple>();
        });
        Frames(2);
        Assert.Equal(axisDir, enemy.GetFloat(Animator.StringToHash("axisDir")));
        Assert.Equal("Axis" + axisIndex + "_0", sprite.sprite.name);
        Assert.Equal(30f, billboard.transform.eulerAngles.y, 1);
        // The second camera sits at (0, 0, −5) with no rotation, giving axisDir 0 and billboard
        // yaw 0.
        Singleton<CameraSystemManager>.Instance.SetCameraTarget(second);
        Frames(1);
        Assert.Equal(0f, enemy.GetFloat(Animator.StringToHash("axisDir")));
        Assert.Equal(0f, billboard.transform.eulerAngles.y, 1);
    }

    [Fact]
    public void SlideRaycastsCastAlongTheDirectionGiven()
    {
        CastRaycastGroup group = null;
        bool hit = false;
        Host.Build(() =>
        {
            group = Node("SlideRaycasts").AddComponent<CastRaycastGroup>();
            group.transform.position = new Vector3(5f, 0f, 0f);
            var ray = Node("Ray", group.transform).AddComponent<RaycastDirection>();
            Scenes.SetField(ray, "distance", 3f);
            Scenes.SetField(ray, "layerMask", (LayerMask)(1 << 14));
            var onHit = new UnityEvent();
            onHit.AddListener(() => hit = true);
            Scenes.SetField(ray, "onThisCollision", onHit);
            var crate = Node("Crate").AddComponent<BoxCollider>();
            crate.gameObject.layer = 14;
            // The ray starts at (5, 0, 0); the unit box centred at z 2 has its near face at z 1.5,
            // within the 3-unit distance.
            crate.transform.position = new Vector3(5f, 0.5f, 2f);
        });
        // The direction is passed in directly, so forward is the only thing aiming the ray at the
        // crate.
        group.InitConverted(Vector3.forward);
        Assert.True(hit);
    }

    [Fact]
    public void DisabledViewAreaStopsReportingTargets()
    {
        PlayerViewArea view = null;
        WeaponItem_TriggerCollider item = null;
        Host.Build(() =>
        {
            view = Node("ViewArea").AddComponent<PlayerViewArea>();
            Scenes.SetField(view, "viewRadius", 10f);
            Scenes.SetField(view, "viewAngle", 90f);
            Scenes.SetField(view, "targetLayer", (LayerMask)(1 << 14));
            // The view looks from its own transform at the origin along +z; the item 3 units ahead
            // lies within the 10 radius and the 90-degree angle.
            Scenes.SetField(view, "cameraTransform", view.transform);
            item = Node("Item").AddComponent<WeaponItem_PickUp>().gameObject.AddComponent<WeaponItem_TriggerCollider>();
            item.gameObject.AddComponent<BoxCollider>();
            item.gameObject.layer = 14;
            item.transform.position = new Vector3(0f, 0f, 3f);
        });
        Frames(10);
        Assert.True(item.IsVisible);
        // With the view disabled and visibility cleared by hand, 20 frames pass without anything
        // setting it again.
        view.enabled = false;
        item.ImVisible(false);
        Frames(20);
        Assert.False(item.IsVisible);
    }
}
