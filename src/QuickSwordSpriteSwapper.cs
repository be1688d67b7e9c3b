/*
 * On each enable, shows iceSprite if WeaponMelee.isIce is set, otherwise the sprite the Image had
 * at first enable; a change of isIce shows only on the next enable.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuickSwordSpriteSwapper : MonoBehaviour
{
    private Sprite originalSpr;

    public Sprite iceSprite;

    private Image image;

    private bool boot;

    private void OnEnable()
    {
        if (!boot)
        {
            boot = true;
            image = GetComponent<Image>();
            originalSpr = image.sprite;
        }

        if (WeaponMelee.isIce)
        {
            image.sprite = iceSprite;
        }
        else
        {
            image.sprite = originalSpr;
        }
    }
}
