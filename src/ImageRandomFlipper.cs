/*
 * Mirrors the object horizontally by negating its x scale on every enable, so it alternates
 * between mirrored and unmirrored rather than choosing at random.
 */
using UnityEngine;
using UnityEngine.UI;

public class ImageRandomFlipper : MonoBehaviour
{
    private bool but;
    Image img;

    private void OnEnable()
    {
        if (!but)
        {
            but = true;
            img = GetComponent<Image>();
        }
        Vector3 scale = transform.localScale;
        scale.x *= -1f;
        transform.localScale = scale;
    }
}
