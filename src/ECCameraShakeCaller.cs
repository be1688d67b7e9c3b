using UnityEngine;

public class ECCameraShakeCaller : MonoBehaviour
{

    // Configurable in the Untiy Editor
    public float ProjectileShakeDuration = 0.08f;
    public float ProjectileShakeAmount = 0.1f;

    // Use this for initialization
    void Start()
    {
        // Starts one shake when spawned by overwriting the shared values, so with the defaults it
        // fades within about 0.1 s.
        ECCameraShake.shakeDuration = ProjectileShakeDuration;
        ECCameraShake.shakeAmount = ProjectileShakeAmount;
    }

    // Update is called once per frame
    void Update()
    {
    }
}
