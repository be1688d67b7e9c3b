/*
 * Fades imgFade's alpha toward floatValueToFade over about duration seconds each time this object
 * is enabled, then deactivates the object, so enabling it again restarts the fade.
 */
using UnityEngine;
using UnityEngine.UI;

public class CutsceneFadeInOff : MonoBehaviour
{
    [SerializeField]
    Image imgFade;
    [SerializeField]
    float duration;
    [SerializeField]
    float floatValueToFade;

    float t;

    Color tempcolor;

    bool readyToLerp;

    float tempf;

    private void OnEnable()
    {
        t = 0;
        tempcolor = imgFade.color;
        tempcolor = new Color(imgFade.color.r, imgFade.color.g, imgFade.color.b, floatValueToFade);

        readyToLerp = true;
    }

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (readyToLerp)
        {
            // Each step blends from the current alpha rather than a fixed start; once t reaches 1
            // the blend returns the target exactly, which the equality check below relies on.
            t += Time.deltaTime / duration;
            tempf = Mathf.Lerp(imgFade.color.a, tempcolor.a, t);
            imgFade.color = new Color(imgFade.color.r, imgFade.color.g, imgFade.color.b, tempf);

            if (imgFade.color.a == tempcolor.a)
            {
                print("AAAAAAAAAAAAAAAAAAAAAAAAAAAAAAA");
                readyToLerp = false;
                gameObject.SetActive(false);
            }
        }
    }
}
