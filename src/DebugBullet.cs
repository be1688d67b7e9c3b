/*
 * Moves forward at speed units per second and linecasts across the segment this frame covers,
 * logging and drawing a marker on any hit. The object is destroyed after 18 seconds.
 */
using UnityEngine;

public class DebugBullet : MonoBehaviour
{
    public float speed = 13;

    void Start()
    {
        Destroy(this.gameObject, 18);
    }


    void Update()
    {
        float calculatedMoveSpeed = speed * Time.deltaTime;
        Vector3 dir = transform.forward;
        Vector3 pos1 = transform.position;
        Vector3 pos2 = pos1 + dir.normalized * calculatedMoveSpeed;
        Debug.DrawLine(pos1, pos2, Color.yellow,1);
        RaycastHit hitinfo;
        if (Physics.Linecast(pos1, pos2, out hitinfo))
        {
            Debug.Log("!!!!!!zero bullet hit!!!!!!");
            Debug.DrawLine(transform.position, transform.position + Vector3.up * 2, Color.red,1);
            // This removes only this component, so movement stops while the GameObject remains
            // until the 18-second timer.
            Destroy(this);
        }

        // On a hit frame the position still advances to the end of the segment before the
        // component goes away.
        transform.position = pos2;
    }
}
