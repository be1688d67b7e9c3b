/*
 * Bobs the object's local y between -amplitude and +amplitude along a sine wave over time,
 * replacing whatever local y it had.
 */
using UnityEngine;

public class SInFloater : MonoBehaviour
{
    public float amplitude = 2f;
    public float speed = 2.0f;
    private float tot;

    void Update()
    {
        tot += Time.deltaTime;
        // The elapsed time wraps after 666 seconds, which keeps the sine argument bounded.
        if(tot > 666)
        {
            tot -= 666;
        }
        var pos = transform.localPosition;
        pos.y = Mathf.Sin(tot * speed) * amplitude;
        transform.localPosition = pos;
    }
}
