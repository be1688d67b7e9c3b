/*
 * Fades the alpha of every listed graphic each frame, either at a constant rate of speed per
 * second or, when strictTime is positive, linearly over strictTime seconds with the direction set
 * by the sign of speed. IsDone is true once the alpha leaves the 0 to 1 range.
 */
using UnityEngine;
using UnityEngine.UI;

public class CEM_GroupFader : CutsceneElement
{
    public float alphastart = 1;
    public float speed = 0.7f;
    public float strictTime = -1;
    public MaskableGraphic[] objsToFade;

    float timeC;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if(strictTime > 0)
        {
            timeC += Time.deltaTime;

            // With strictTime 2, percent is 0.5 after one second; it keeps growing past 1, so the
            // alpha leaves 0 to 1 and IsDone fires.
            float percent = timeC / strictTime;

            if(speed > 0)
            {
                alphastart = 1f - percent;
            }
            else
            {
                alphastart = percent;
            }
        }
        else
        {
            alphastart -= Time.deltaTime * speed;
        }

        foreach (MaskableGraphic t in objsToFade)
        {
            Color c = t.color;
            c.a = alphastart;
            t.color = c;
        }

    }

    internal override void SkipIt()
    {
        if (!ReadyToSkip()) return;

        // This shortens only the constant-rate fade; in timed mode only the sign of speed is read.
        speed *= 100;

        base.SkipIt();
    }

    internal override bool IsDone()
    {
        return (alphastart < 0) || (alphastart > 1);
    }
}
