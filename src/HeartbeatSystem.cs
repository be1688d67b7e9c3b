/*
 * Scrolls a UI heartbeat image left at heartbeatSpeed units per second and wraps it back to 281
 * once x drops below 196.
 */
using UnityEngine;

public class HeartbeatSystem : MonoBehaviour
{
    public float heartbeatSpeed = 2f;

    public RectTransform heartbeatRT;

    private void Start()
    {
    }

    private void Update()
    {
        Vector2 anchoredPosition = heartbeatRT.anchoredPosition;
        anchoredPosition.x -= Time.deltaTime * heartbeatSpeed;
        // The loop spans 85 units, so at the default speed of 2 one pass takes 42.5 seconds.
        if (anchoredPosition.x < 196f)
        {
            anchoredPosition.x = 281f;
        }
        heartbeatRT.anchoredPosition = anchoredPosition;
    }
}
