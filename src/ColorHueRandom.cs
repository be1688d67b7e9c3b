/*
 * Cycles the color of one Image, legacy Text, SpriteRenderer or TextMeshPro text on this object
 * through arrColor, easing toward each entry over timeLerp seconds and then moving to the next,
 * wrapping back to the first.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ColorHueRandom : MonoBehaviour
{
    [SerializeField]
    float timeLerp;
    public float currTime;
    [SerializeField]
    Color[] arrColor;
    Color targetColor;

    SpriteRenderer thisSpriteRender;
    Text thisText;
    TextMeshProUGUI thisTextPro;
    Image thisImage;

    public int c;
    bool imageMode, textMode, sprtRenderMode, textpro;

    // Start is called before the first frame update
    void Start()
    {
        //target color will lerp between the colors given by the 'arrColor

        thisSpriteRender = GetComponent<SpriteRenderer>();
        thisImage = GetComponent<Image>();
        thisText = GetComponent<Text>();
        thisTextPro = GetComponent<TextMeshProUGUI>();

        // Only the first component found in this order gets its flag set, so an object with both
        // an Image and a Text only animates the Image.
        if(thisImage != null)
        {
            imageMode = true;
        }

        else if(thisText != null)
        {
            textMode = true;
        }

        else if(thisSpriteRender != null)
        {
            sprtRenderMode = true;
        }

        else if(thisTextPro != null)
        {
            textpro = true;
        }

        currTime = timeLerp;
    }

    // Update is called once per frame
    void Update()
    {
        if (arrColor.Length > 0)
        {

            // A frame that picks the next color does no blending; the new target is eased toward
            // during the following timeLerp window.
            if (currTime <= 0)
            {
                targetColor = arrColor[c];
                currTime = timeLerp;
                c++;
                if (c >= arrColor.Length)
                {
                    c = 0;
                }
            }

            else
            {
                if (imageMode)
                {
                    // The blend fraction grows as currTime shrinks, so the color lands on the
                    // target when the window ends: with timeLerp 2 and 0.5s frames the fractions
                    // are 0.25, 0.33, 0.5, then 1.
                    thisImage.color = Color.Lerp(thisImage.color, targetColor, Time.deltaTime / currTime);
                }

                else if(textMode)
                {
                    thisText.color = Color.Lerp(thisText.color, targetColor, Time.deltaTime / currTime);
                }

                else if(sprtRenderMode)
                {
                    thisSpriteRender.color = Color.Lerp(thisSpriteRender.color, targetColor, Time.deltaTime / currTime);
                }

                else if(textpro)
                {
                    thisTextPro.color = Color.Lerp(thisTextPro.color, targetColor, Time.deltaTime / currTime);
                }

                currTime -= Time.deltaTime;
            }
        }
    }
}
