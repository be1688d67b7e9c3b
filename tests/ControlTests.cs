/*
 * Plays Stage3 with simulated keys and mouse axes and checks how the player moves and looks. Stage
 * builds the game master, loads the scene and waits 120 frames before taking MainPlayer.instance,
 * so player is only set once Stage has run. Hold presses keys, steps frames, releases them and
 * returns the distance moved on the ground plane. The main test runs its steps one after another
 * on the same player, so each step starts wherever the previous one left it.
 */
using UnityEngine;
using Xunit;

public class ControlTests : World
{
    MainPlayer player;

    float Hold(int frames, params KeyCode[] keys)
    {
        Vector3 from = player.transform.position;
        foreach (KeyCode key in keys)
        {
            Host.Press(key);
        }
        Frames(frames);
        foreach (KeyCode key in keys)
        {
            Host.Release(key);
        }
        // Both points are flattened to y 0, so a jump or a slope adds nothing to the distance.
        return Vector3.Distance(new Vector3(from.x, 0f, from.z), new Vector3(player.transform.position.x, 0f, player.transform.position.z));
    }

    void Stage()
    {
        Host.Build(() => Scenes.BuildGameMaster());
        Host.LoadScene(Scenes.Stage3);
        Frames(120);
        player = MainPlayer.instance;
    }

    [Fact]
    public void KeysMoveJumpSlideDashAndKickAndTheMouseLooks()
    {
        Stage();
        PlayerControl control = player.GetComponent<PlayerControl>();
        float ground = player.transform.position.y;

        float walked = Hold(20, KeyCode.W);
        // Twenty frames of W cover between 1 and 2 units. This distance is the baseline the dash
        // below is compared with.
        Assert.InRange(walked, 1f, 2f);
        Assert.True(player.transform.position.z > 1f);
        Frames(10);

        Hold(1, KeyCode.Space);
        Frames(10);
        // Ten frames after a one-frame Space press, the player is over half a unit up. Sixty more
        // frames bring it back to within -0.1 to 0.3 of the start height.
        Assert.True(player.transform.position.y > ground + 0.5f);
        Frames(60);
        Assert.InRange(player.transform.position.y, ground - 0.1f, ground + 0.3f);

        Rigidbody crate = null;
        // A Kickable crate with gravity off sits 2.5 units ahead, in the path of the dash.
        Host.Build(() =>
        {
            crate = new GameObject("Crate").AddComponent<Rigidbody>();
            crate.gameObject.AddComponent<Kickable>();
            crate.useGravity = false;
            crate.transform.position = player.transform.position + new Vector3(0f, 0f, 2.5f);
        });
        // With Shift held, the same 20 frames of W dash more than twice the walked distance and
        // give the crate a forward z velocity.
        Host.Press(KeyCode.LeftShift);
        float slid = Hold(20, KeyCode.W);
        Assert.True(control.IsOnDashEffect());
        Host.Release(KeyCode.LeftShift);
        Assert.True(slid > 2f * walked, slid + " " + walked);
        Assert.True(crate.velocity.z > 0f);
        Frames(60);

        // The player jumps while moving, and Shift is pressed 5 frames later, so the dash starts
        // in the air, still more than 0.3 above the ground.
        Host.Press(KeyCode.W);
        Hold(1, KeyCode.Space);
        Frames(5);
        Host.Press(KeyCode.LeftShift);
        Frames(3);
        Assert.True(control.IsOnDashEffect() && player.transform.position.y > ground + 0.3f);
        Frames(30);
        Host.Release(KeyCode.LeftShift);
        Host.Release(KeyCode.W);

        // Three frames of axis values 15 and 5 end at yaw 90 and pitch 330, which is -30 wrapped
        // into 0 to 360. The axes are zeroed before reading so the view stops turning.
        Host.SetAxis("Mouse X", 15f);
        Host.SetAxis("Mouse Y", 5f);
        Frames(3);
        Host.SetAxis("Mouse X", 0f);
        Host.SetAxis("Mouse Y", 0f);
        Assert.Equal(90f, player.transform.eulerAngles.y, 1);
        Assert.Equal(330f, player.cameraControl.transform.localEulerAngles.x, 1);
        MadMulletCopTM.instance.SetOptionProperty(MadMulletCopTM.PropertyType.FOV, 70f);
        // The FOV option reaches the camera immediately, with no frame stepped.
        Assert.Equal(70f, player.cameraControl.mainCamera.fieldOfView);
    }

    // The invert option flips the pitch; sensitivity scales both axes.
    [Theory]
    [InlineData(0f, 1f, 30f, 330f)]
    [InlineData(1f, 1f, 30f, 30f)]
    [InlineData(0f, 2f, 60f, 300f)]
    public void LookFollowsTheInvertAndSensitivityOptions(float invert, float sensitivity, float yaw, float pitch)
    {
        Stage();
        // With both axes at 5 for 3 frames, sensitivity 1 gives yaw 30 and pitch 330. Invert 1
        // flips the pitch to 30, and sensitivity 2 doubles both, to 60 and 300.
        MadMulletCopTM.instance.SetOptionProperty(MadMulletCopTM.PropertyType.cfgInvertMouseY, invert);
        MadMulletCopTM.instance.SetOptionProperty(MadMulletCopTM.PropertyType.mouseSensivity, sensitivity);
        Host.SetAxis("Mouse X", 5f);
        Host.SetAxis("Mouse Y", 5f);
        Frames(3);
        Host.SetAxis("Mouse X", 0f);
        Host.SetAxis("Mouse Y", 0f);
        Assert.Equal(yaw, player.transform.eulerAngles.y, 1);
        Assert.Equal(pitch, player.cameraControl.transform.localEulerAngles.x, 1);
    }
}
