/*
 * Fades a CanvasGroup in or out at one alpha unit per second and runs queued callbacks once when
 * the fade reaches 0 or 1. SetFade starts a fade and can queue a callback, Update advances it, and
 * EndFade clears the speed and the callbacks. Reset, ResetFade and Blackout set alpha directly.
 */
using UnityEngine;

public class FadeControl : MonoBehaviour
{
    public FadeFinished fadeFinished;

    public delegate void FadeFinished();

    private float fadeSpeed;

    private float currentFade;

    public CanvasGroup canvasGroup;

    // Update is called once per frame
    void Update()
    {
        if (fadeSpeed != 0f)
        {
            float alpha = this.canvasGroup.alpha;

            // At 60 fps a fade-in that starts at 0.001 passes 1 after about 60 frames, which is
            // roughly one second.
            alpha += Time.deltaTime * fadeSpeed;

            this.canvasGroup.alpha = alpha;

            if (alpha <= 0f || alpha >= 1f)
            {
                EndFade();
            }
        }
    }

    /// <summary>
    /// Detaching t and reattaching it to the same parent moves it to the last sibling, so it draws
    /// on top. Position and scale are restored afterwards.
    /// </summary>
    public static void ReparentMee(Transform t)
    {
        Transform parent = t.parent;
        Vector3 position = t.position;
        Vector3 localScale = t.localScale;
        t.transform.parent = null;
        t.transform.parent = parent;
        t.position = position;
        t.localScale = localScale;
    }

    public void SetFade(bool isFadeIn = true, FadeFinished evt = null, bool setOnTop = true)
    {
        if (setOnTop)
        {
            ReparentMee(transform);
        }

        if (evt != null)
        {
            fadeFinished += evt;
        }

        Debug.Log("FADEC. set " + isFadeIn);

        if (isFadeIn)
        {
            canvasGroup.alpha = 0.001f;
            fadeSpeed = 1f;
        }
        else
        {
            canvasGroup.alpha = 0.999f;
            fadeSpeed = -1f;
        }
    }

    public void ResetFade()
    {
        this.canvasGroup.alpha = 0f;

        Debug.Log("FADEC. reset");
        EndFade();
    }

    public void Blackout()
    {
        this.canvasGroup.alpha = 1f;
        // Blackout stops the fade but keeps any queued callbacks pending.
        fadeSpeed = 0f;

        Debug.Log("FADEC. BO");
    }

    /// <summary>
    /// Unlike ResetFade, this drops queued callbacks without running them.
    /// </summary>
    public void Reset()
    {
        fadeSpeed = 0f;
        this.canvasGroup.alpha = 0f;

        Debug.Log("FADEC. reset");
        if (fadeFinished != null)
        {
            fadeFinished = null;
        }
    }

    private void EndFade()
    {
        fadeSpeed = 0f;
        if (fadeFinished != null)
        {
            fadeFinished.Invoke();
            fadeFinished = null;
        }
    }
}
