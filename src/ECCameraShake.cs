using UnityEngine;

/// <summary>
/// The shake values are static, so every instance shares them and any script can start a shake by
/// setting them.
/// </summary>
public class ECCameraShake : MonoBehaviour
{
    // Transform of the GameObject you want to shake
    public Transform camTransform;
    // Desired duration of the shake effect
    public static float shakeDuration = 0f;
    // A measure of magnitude for the shake. Tweak based on your preference
    public static float shakeAmount = 0.7f;
    // A measure of how quickly the shake effect should evaporate
    public float decreaseFactor = 1.0f;

    Vector3 originalPos;

    void Awake()
    {
        if (camTransform == null)
        {
            camTransform = GetComponent(typeof(Transform)) as Transform;
        }
    }

    void OnEnable()
    {
        originalPos = camTransform.localPosition;
    }

    void Update()
    {
        // Duration only gates the jitter, so shaking also stops once shakeAmount reaches zero, for
        // example 0.1 at factor 1 lasts 0.1 s.
        if (shakeDuration > 0)
        {

            camTransform.localPosition = originalPos + Random.insideUnitSphere * shakeAmount;

            shakeDuration -= Time.deltaTime * decreaseFactor;
        }

        // Apply the shake effect constantly. This will diminish at a constant rate
        if (shakeAmount > 0)
        {
            shakeAmount -= Time.deltaTime * decreaseFactor;

        }

        // Setting the amount of shake back to 0 after the shake effect time is up
        else
        {
            // Keeping the camera position the same after the shake effect is done
            shakeAmount = 0f;
            // While idle, this pins localPosition to the value captured in OnEnable on every
            // frame.
            shakeDuration = 0f;
            camTransform.localPosition = originalPos;
        }

    }
}
