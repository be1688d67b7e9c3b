/*
 * Swaps between the original sprite and purpleSprite, depending on the censor setting. It uses the
 * SpriteRenderer, or the UI Image when there is no renderer.
 */
using UnityEngine;
using UnityEngine.UI;

public class BloodSpriteSwapper : MonoBehaviour
{
    private Sprite bloodsprite;
    public Sprite purpleSprite;
    SpriteRenderer r;
    Image img;

    private void OnEnable()
    {
        // Caching happens only on the first enable, so a purple sprite set later is never taken
        // for the original.
        if(!bloodsprite)
        {
            r = this.GetComponent<SpriteRenderer>();
            if(!r)
            {
                img = this.GetComponent<Image>();
            }
            if(r)
                bloodsprite = r.sprite;
            else
                bloodsprite = img.sprite;
        }

        if(BloodSwitcher.CensorOn())
        {
            if(!r)
            {
                img.sprite = purpleSprite;
            }
            else    
            {
                r.sprite = purpleSprite;
            }
            return;
        }

        if(!r)
        {
            img.sprite = bloodsprite;
        }
        else    
        {
            r.sprite = bloodsprite;
        }
    }
}
