/*
 * Spawns a thrown ammo clip in front of the player camera unless GameDataHelper's flag turns it
 * off. The spawn point is one unit ahead of the camera, shifted by offsetPos along the camera's
 * up, right and forward axes. The clip is parented beside the player and launched through its
 * ThrowableSodaCan.
 */
using UnityEngine;

public class ThrowAmmoClip : MonoBehaviour {

    public GameObject objectToThrow;
    public Vector3 offsetPos = new Vector3 (0, -1, 0);

    public void ThrowObject() {
        if (GameDataHelper.i.uzisDontThrowAmmoClipOnReload) {
            return;
        }

        Vector3 pos = PlayerCameraControl.instance.transform.position + PlayerCameraControl.instance.transform.forward;
        pos += PlayerCameraControl.instance.transform.up * offsetPos.y;
        pos += PlayerCameraControl.instance.transform.right * offsetPos.x;
        pos += PlayerCameraControl.instance.transform.forward * offsetPos.z;
        GameObject spawned = (GameObject.Instantiate(objectToThrow, pos, PlayerCameraControl.instance.transform.rotation, MainPlayer.instance.transform.parent) as GameObject);
        spawned.GetComponent<ThrowableSodaCan>().InitAsThrowByPlayer();
    }
}
