/*
 * Moves an agent across its local plane each LateUpdate from a steering sum. SetSteer adds outside
 * contributions, which are amplified by 1.75. The agent also pulls toward a lane band between
 * local z -2.8 and -3.2 and toward local x = limitZ. The step is scaled by moveSpeed and
 * deltaTime, local z is clamped to [minX, maxX], and the sum is reset. Registration with
 * EnemyAttackSystem waits from OnEnable until the next LateUpdate, and OnDisable unregisters the
 * agent.
 */
using UnityEngine;

public class BoidAgent : MonoBehaviour
{
    public Vector2 size = new Vector2(2, 3);
    public float moveSpeed = 5;
    public bool avoidOthers = true;
    public bool runToPlayersForward = true;
    public bool slowlyToRoadCenter = true;
    bool flaggedToAddLater = false;
    Vector3 steerVector = Vector3.zero;
    /// <summary>
    /// Despite the names, these clamp local z.
    /// </summary>
    float minX = -9.32f, maxX = 3.42f;
    /// <summary>
    /// Compared with local x, not z.
    /// </summary>
    public float limitZ = -50;

    void OnEnable()
    {
        flaggedToAddLater = true;
    }
    void OnDisable()
    {
        EnemyAttackSystem.AddBoid(this, false);
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.cyan;
        Gizmos.DrawWireCube(transform.position, new Vector3(size.x, 2, size.y));
    }

    internal float GetBound()
    {
        if(this.size.x > this.size.y)
            return this.size.x;
        else 
            return this.size.y;
    }

    /// <summary>
    /// Ignored when avoidOthers is off. Calls add up until the next LateUpdate uses them.
    /// </summary>
    internal void SetSteer(Vector3 vector3)
    {
        if(!avoidOthers) return;
        steerVector += vector3;
    }

    void LateUpdate()
    {
        if (flaggedToAddLater)
        {
            EnemyAttackSystem.AddBoid(this, true);
            flaggedToAddLater = false;
        }
        // The factor is applied before the lane and forward pulls are added, so only the SetSteer
        // sum is amplified.
        steerVector *= 1.75f;
        if (slowlyToRoadCenter)
        {
            float concf = 0.45f;
            float zsVal = transform.localPosition.z;
            if (zsVal > -2.8f)
            {
                // At z=0, v=1 and the push along right is 0.45. At z=-1.4, v=0.5. Inside the band
                // from -2.8 to -3.2 there is no pull.
                float v = 1f - (zsVal / -2.8f);
                steerVector += transform.right * v * concf;
            }
            else if (zsVal < -3.2f)
            {
                // At z=-6, v=(-6+3.2)/-2.8=1, so the push is 0.45 the other way.
                float v = (zsVal + 3.2f) / -2.8f;
                steerVector += transform.right * -v * concf;
            }
        }

        if (runToPlayersForward)
        {
            if (transform.localPosition.x < limitZ)
            {
                // With x=-60 and limitZ=-50, this gives 0.5*(-10)*-forward = 5*forward, growing
                // linearly with distance.
                Vector3 idlevec = 0.5f * (transform.localPosition.x - limitZ) * -transform.forward;
                steerVector += idlevec;
            }
            else if (transform.localPosition.x > limitZ)
            {
                // With x=-40, sp=10 and the back pull is 0.75. That coefficient is much weaker
                // than the 0.5 used on the other side.
                float sp = Mathf.Abs(transform.localPosition.x - limitZ);
                Vector3 back = transform.forward * -(sp * 0.075f);
                steerVector += back;
            }
        }
        
        steerVector.y = 0;
        Vector3 frame = steerVector * moveSpeed * Time.deltaTime;
        Vector3 st = transform.localPosition + frame;
        if (st.z > maxX)
        {
            st.z = maxX;
        }
        else if (st.z < minX)
        {
            st.z = minX;
        }
        transform.localPosition = st;
        // Cleared each frame, so each SetSteer contribution lasts exactly one step.
        steerVector = Vector3.zero;
    }
}
