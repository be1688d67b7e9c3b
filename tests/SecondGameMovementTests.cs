using _000_Game;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

// J34: the second game's movement: PlayerMovement into the CharacterController, the climb, the camera system and the billboards.
public class SecondGameMovementTests : World
{
    CharacterController controller;
    Transform xRotation;

    void BuildPlayer(Vector3 position)
    {
        Host.Build(() =>
        {
            var floor = SecondGame.Part<BoxCollider>("Floor");
            floor.size = new Vector3(100f, 1f, 100f);
            floor.transform.position = new Vector3(0f, -0.5f, 0f);
            controller = SecondGame.Part<CharacterController>("Player");
            controller.transform.position = position;
            controller.gameObject.AddComponent<Animator>();
            xRotation = new GameObject("xRotation").transform;
            xRotation.SetParent(controller.transform, false);
            SecondGame.Set(controller.gameObject.AddComponent<PlayerMovement>(), "xRotation", xRotation);
            SecondGame.Set(controller.gameObject.AddComponent<PlayerCameraRotation>(), "yRotationRef", xRotation);
            SecondGame.Set(controller.gameObject.AddComponent<PlayerClimb>(), "playerRotationReference", xRotation);
        });
    }

    [Fact]
    public void InputMovesThePlayerAlongTheCameraYawAndGravityGroundsIt()
    {
        BuildPlayer(new Vector3(0f, 3f, 0f));
        Frames(60);
        Assert.Equal(1f, controller.transform.position.y, 1);
        Assert.True(controller.isGrounded);

        Host.SetAxis("Vertical", 1f);
        Frames(30);
        Assert.Equal(6f, controller.transform.position.z, 0);
        Assert.True(controller.GetComponent<Animator>().GetBool("IsWalking"));

        xRotation.rotation = Quaternion.Euler(0f, 90f, 0f);
        Frames(30);
        Assert.Equal(6f, controller.transform.position.x, 0);
        Host.SetAxis("Vertical", 0f);
        Frames(1);
        Assert.False(controller.GetComponent<Animator>().GetBool("IsWalking"));
    }

    [Fact]
    public void ClimbStatesCarryThePlayerOntoTheEdge()
    {
        BuildPlayer(Vector3.zero);
        Frames(1);
        PlayerClimb climb = controller.GetComponent<PlayerClimb>();
        Animator animator = controller.GetComponent<Animator>();
        Host.AddStateBehaviour(animator, new OnClimbStartBehaviour(), "ClimbStart");
        Host.AddStateBehaviour(animator, new OnClimbUpBehaviour(), "ClimbUp");
        // The edge the scan found: 2 up and 1 to the player's right.
        SecondGame.Set(climb, "_edgePos", new Vector3(1f, 2f, 0f));
        climb.OnClimbDetect();
        Assert.False(controller.enabled);

        SecondGame.Set(climb, "percent", 1f);
        animator.Play("ClimbStart");
        Frames(1);
        Assert.Equal(new Vector3(0f, 3f, 0f), controller.transform.position);
        Assert.Equal(90f, controller.transform.eulerAngles.y, 1);
        animator.Play("ClimbUp");
        Frames(1);
        Assert.Equal(new Vector3(1f, 2f, 0f), controller.transform.position);
        animator.Play("Idle");
        Assert.True(controller.enabled);
    }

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
            SecondGame.Part<EventManager>("EventManager");
            first = SecondGame.Part<Camera>("FirstCamera");
            first.transform.position = new Vector3(x, 0f, z);
            first.transform.rotation = Quaternion.Euler(0f, 30f, 0f);
            second = SecondGame.Part<Camera>("SecondCamera");
            second.transform.position = new Vector3(0f, 0f, -5f);
            SecondGame.Set(SecondGame.Part<CameraSystemManager>("CameraSystem"), "currentCamera", first);
            enemy = SecondGame.Part<Animator>("Enemy");
            enemy.gameObject.AddComponent<EnemyEightAxisSpriteRotationAnimator>();
            sprite = SecondGame.Part<SpriteRenderer>("Sprite", enemy.transform);
            SecondGame.Set(enemy.gameObject.AddComponent<EnemyEightAxisSpriteRotationArray>(), "spritesScriptable", sprites);
            billboard = SecondGame.Part<BillboardSimple>("Billboard");
        });
        Frames(2);
        Assert.Equal(axisDir, enemy.GetFloat(Animator.StringToHash("axisDir")));
        Assert.Equal("Axis" + axisIndex + "_0", sprite.sprite.name);
        Assert.Equal(30f, billboard.transform.eulerAngles.y, 1);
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
            group = SecondGame.Part<CastRaycastGroup>("SlideRaycasts");
            group.transform.position = new Vector3(5f, 0f, 0f);
            var ray = SecondGame.Part<RaycastDirection>("Ray", group.transform);
            SecondGame.Set(ray, "distance", 3f);
            SecondGame.Set(ray, "layerMask", (LayerMask)(1 << 14));
            var onHit = new UnityEvent();
            onHit.AddListener(() => hit = true);
            SecondGame.Set(ray, "onThisCollision", onHit);
            var crate = SecondGame.Part<BoxCollider>("Crate");
            crate.gameObject.layer = 14;
            crate.transform.position = new Vector3(5f, 0.5f, 2f);
        });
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
            view = SecondGame.Part<PlayerViewArea>("ViewArea");
            SecondGame.Set(view, "viewRadius", 10f);
            SecondGame.Set(view, "viewAngle", 90f);
            SecondGame.Set(view, "targetLayer", (LayerMask)(1 << 14));
            SecondGame.Set(view, "cameraTransform", view.transform);
            item = SecondGame.Part<WeaponItem_PickUp>("Item").gameObject.AddComponent<WeaponItem_TriggerCollider>();
            item.gameObject.AddComponent<BoxCollider>();
            item.gameObject.layer = 14;
            item.transform.position = new Vector3(0f, 0f, 3f);
        });
        Frames(10);
        Assert.True(item.IsVisible);
        view.enabled = false;
        item.ImVisible(false);
        Frames(20);
        Assert.False(item.IsVisible);
    }
}
