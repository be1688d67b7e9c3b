/*
 * Gives pooled objects a limited lifetime. On enable it sets a lifetime and an initial rigidbody
 * velocity, and Update deactivates the object when the time runs out or it falls below y -1000.
 * SetVelocity stores a velocity that replaces the per-axis force range on later enables.
 */
using UnityEngine;

public class PoolElementHelper : MonoBehaviour
{
    public float timeToDisappear = 2f;
    public float timeLeft = 1f;
    public Rigidbody rigid;
    public Vector3 randomOnEnableForceMin = Vector3.zero, randomOnEnableForceMax = Vector3.zero;
    private bool velNext;
    private Vector3 vecvelnext;

    private void OnEnable()
    {
        // timeLeft must be assigned before Wind is called, because Wind multiplies it by 0.333
        // when wind is active.
        timeLeft = timeToDisappear * u.Range(0.5f, 1.5f);
        if (rigid)
        {
            Vector3 forcee = new Vector3(u.Range(randomOnEnableForceMin.x, randomOnEnableForceMax.x), u.Range(randomOnEnableForceMin.y, randomOnEnableForceMax.y), u.Range(randomOnEnableForceMin.z, randomOnEnableForceMax.z));
            if (velNext)
            {
                rigid.velocity = vecvelnext + Wind();
            }
            else
            {
                rigid.velocity = forcee + Wind();
            }
            // Speeds above 128 are scaled down to 128 with the same direction, the same limit
            // SetVelocity applies.
            if (rigid.velocity.magnitude > 128f)
            {
                rigid.velocity = rigid.velocity.normalized * 128f;
            }
        }
    }

    private Vector3 Wind()
    {
        if (WindSystem.hasWindActive)
        {
            timeLeft *= 0.333f;
            return WindSystem.instance.transform.forward * WindSystem.instance.windStrength;
        }
        return Vector3.zero;
    }

    private void Update()
    {
        timeLeft -= Time.deltaTime;

        if (timeLeft < 0)
        {
            DisableThis();
        }
        else
        {
            if (transform.position.y < -1000f)
            {
                DisableThis();
            }
        }
    }

    private void DisableThis()
    {
        // Velocity is cleared so a reused object does not carry old motion into its next enable.
        this.gameObject.SetActive(false);
        if (rigid)
        {
            rigid.velocity =Vector3.zero;
        }
    }

    internal void SetVelocity(Vector3 vector3)
    {
        if (vector3.magnitude > 128f)
        {
            vector3 = vector3.normalized * 128f;
        }
        // The vector is stored in both branches and velNext is never cleared, so every later
        // enable uses it instead of the per-axis range.
        if (this.gameObject.activeSelf)
        {
            if (rigid)
            {
                rigid.velocity = vector3;
            }
            velNext = true;
            vecvelnext = vector3;
        }
        else
        {
            velNext = true;
            vecvelnext = vector3;
        }
    }
}
