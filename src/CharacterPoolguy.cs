/*
 * Runs an enemy whose death plays as a head that rolls away while the body sinks 2.5 units over a
 * few seconds with an easing-in speed. The center position comes from a fixed reference transform,
 * and the base character-controller movement is turned off.
 */
using UnityEngine;

public class CharacterPoolguy : CharacterArmedShooter
{
    public Transform centerPosRef;
    public GameObject headToRoll;

    private bool ded;
    private Vector3 sinkStart;
    private Vector3 sinkEnd;

    private float rato;

    public override Vector3 GetCenterPos()
    {
        return this.centerPosRef.position;
    }

    /// <summary>
    /// Left empty so the base movement step never moves this character; only the sinking code below
    /// sets its position.
    /// </summary>
    internal override void UpdateCharacterControllerMovement(bool force = false)
    {
    }

    public override void SetKilled(DamageType damageType, Vector3 contactPoint, Vector3 hitDirection, float damageValue,
        bool wasAlive)
    {
        base.SetKilled(damageType, contactPoint, hitDirection, damageValue, wasAlive);
        // Only the first kill starts the sink and spawns the head, so repeated SetKilled calls do
        // not restart it.
        if (!ded)
        {
            ded = true;
            this.sinkStart = transform.position;
            this.sinkEnd = transform.position - Vector3.up * 2.5f;
            this.rato = 0;
            // The head spawns under the same parent as the body and is destroyed 5 seconds later.
            var head = Instantiate(headToRoll, headRef.transform.position, headRef.transform.rotation, transform.parent);
            Destroy(head, 5f);
        }
    }

    public override void UpdateChar()
    {
        base.UpdateChar();

        if (ded)
        {
            // acc starts at 0.01 and grows by 0.25 per second, so the sink speeds up. rato is
            // about 0.26 after 2 s and reaches 1 at just under 4 s, after which the clamp holds
            // the body at sinkEnd.
            acc += Time.deltaTime * 0.25f;
            rato += Time.deltaTime * 0.5f * acc;
            this.rato = Mathf.Clamp01(this.rato);
            this.SetPosition(Vector3.Lerp(sinkStart, sinkEnd, rato), false);
        }
    }

    float acc = 0.01f;
}
