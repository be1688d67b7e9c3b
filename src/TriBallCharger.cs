/*
 * Fires a set of charging weapons in turn at a target. SetTarget queues one charge per weapon.
 * Update starts a charge each second, cycling from where the last volley stopped. After the last
 * one, it sets a cooldown of twice the weapon count in seconds. IsBusy reports true while charges
 * are queued or time remains.
 */
using UnityEngine;

public class TriBallCharger : MonoBehaviour {

    public TriballElement[] weapons;
    public GameObject chargeball;
    int nballs;
    int cball;

    float interval;

    bool triggered;
    CharacterZero currentTarget;

    int chargesToDo;

    public void SetTarget(CharacterZero target) {
        triggered = true;
        chargesToDo = weapons.Length;
        currentTarget = target;
    }
    
    // Update is called once per frame
    void Update () {

        foreach (TriballElement te in this.weapons) {
            te.Update();
        }

        if (triggered) {
            interval -= Time.deltaTime;
            if (interval < 0) {
                interval = 1;
                weapons[cball].InitCharge(chargeball, currentTarget);

                cball++;
                if (cball >= weapons.Length) {
                    cball = 0;
                }
                chargesToDo--;
                if (chargesToDo <= 0) {
                    this.triggered = false;
                    // Example: 3 weapons give a 6 s cooldown.
                    interval = (weapons.Length * 3) - weapons.Length;
                }
            }
        } else {
            // Counting continues below zero, so after the cooldown a new SetTarget fires its first
            // charge on the next update, then one per second.
            interval -= Time.deltaTime;
        }
    }

    internal void Init(CharacterBasic character) {
        foreach (TriballElement te in this.weapons) {
            te.weapon.GotEquippedBy(character);
        }
    }

    internal bool IsBusy() {
        return this.triggered || interval > 0;
    }
}

/// <summary>
/// One weapon slot. state 1 means charging and 0 means idle; a charge shows chargeRef on the weapon
/// for chargeTime seconds before it fires.
/// </summary>
[System.Serializable]
public class TriballElement {
    internal float time;
    public const float chargeTime = 3f;
    public WeaponBase weapon;
    GameObject chargeRef;
    int state;
    CharacterZero target;

    public void InitCharge(GameObject chargeRef, CharacterZero target) {

        // A weapon already charging keeps its charge object and timer, and only its target
        // changes.
        if (state <= 0) {
            this.chargeRef = GameObject.Instantiate(chargeRef, weapon.transform.position, weapon.transform.rotation, weapon.transform) as GameObject;
            time = 0;
            state = 1;
        }

        this.target = target;
    }

    public void Update() {
        if (state == 1) {
            time += Time.deltaTime;
            if (time > chargeTime) {
                time = 0;
                ShootBall();
            }
        }
    }

    /// <summary>
    /// Aims at the target's center if it still exists, removes the charge object, then shoots.
    /// </summary>
    void ShootBall() {
        state = 0;
        if (target) {
            weapon.transform.LookAt(target.GetCenterPos());
        }
        if (chargeRef) {
            GameObject.Destroy(chargeRef);
        }
        weapon.DoShoot(false);
    }
}
