/*
 * InitAsThrowByPlayer sets the rigidbody velocity to 12 units per second forward plus 4 upward,
 * and makes the player the owner of the attached Bullet.
 */
using UnityEngine;

public class ThrowableSodaCan : MonoBehaviour {

    bool trownByPlayer;
    public Bullet bullet;

    public void InitAsThrowByPlayer() {
        Debug.Log("init soda grenade throw");
        GetComponent<Rigidbody>().velocity = transform.forward * 12 + Vector3.up * 4;
        bullet.SetBulletOwner(MainPlayer.instance);
        trownByPlayer = true;
    }

// Use this for initialization
void Start () {
        if (!trownByPlayer) {
            var rigi = GetComponent<Rigidbody>();
        }
	}
}
