/*
 * Eases a CanvasGroup's alpha toward a target each frame. The target starts at the initial alpha,
 * so nothing changes until SetTarget is called.
 */
using UnityEngine;

public class FaderController : MonoBehaviour
{
    private CanvasGroup cv;

    private float targetAlpha;

    void Awake()
    {
        cv = GetComponent<CanvasGroup>();
        this.targetAlpha = cv.alpha;
    }

    void Update()
    {
        this.cv.alpha = Mathf.Lerp(this.cv.alpha, this.targetAlpha, Time.deltaTime);
    }

    public void SetTarget(float newVal)
    {
        this.targetAlpha = newVal;
    }
}
