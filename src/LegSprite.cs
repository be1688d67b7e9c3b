/*
 * Sets a UI image to the sprite of the currently selected shoe each time the object is enabled.
 * Unknown indexes fall back to the image's original sprite. Index 11 reuses the white sprite and
 * turns on an optional mask object for a hue effect.
 */
using UnityEngine;

using UnityEngine.UI;

public class LegSprite : MonoBehaviour
{
    public Sprite sneakerSprite;
    public Sprite sneakerSprite3;
    public Sprite sneakerSprite4;
    public Sprite sneakerSprite5;
    public Sprite sneakerSprite6;
    public Sprite sneakerSprite7;
    public Sprite sneakerSpriteGray;
    public Sprite sneakerSpriteBGum;
    public Sprite sneakerSpriteBFoot;
    public Sprite sneakerSpriteWhite;
    public Sprite sneakerSpritePlatinum;
    public GameObject platinumMask;

    private Sprite standardSprite;
    private Image sr;
    private bool initialized;
    private bool usesMaskSprite;
    private bool onHue;
    private bool useHue;

    void OnEnable() {
        // The original sprite is captured only on the first enable, before any swap, so it stays
        // the default for every later enable.
        if (!initialized) {
            sr = gameObject.GetComponent<Image>();
            standardSprite = sr.sprite;
            initialized = true;

            usesMaskSprite = platinumMask != null;
            ShowMaskSprite(onHue);
        }

        int index = GameDataHelper.CurrentShoeIndex();
        sr.sprite = GetSprite(index);

        // onHue records the mask's current state, so the mask is toggled only when GetSprite's
        // choice differs from it.
        if (useHue != onHue) {
            ShowMaskSprite(useHue);
            onHue = useHue;
        }
    }

    void ShowMaskSprite(bool showIt) {
        if (!usesMaskSprite) return;

        platinumMask.gameObject.SetActive(showIt);
    }

    /// <summary>
    /// Indexes 1 to 10 map in order to the sneaker fields (index 2 is sneakerSprite3, index 6 is
    /// sneakerSprite7). 11 gives white with hue, and anything else, including 0, gives the original
    /// sprite. useHue is reset on every call.
    /// </summary>
    Sprite GetSprite(int index) {
        useHue = false;
        if (index == 1) {
            return sneakerSprite;
        }

        if (index == 2) {
            return sneakerSprite3;
        }

        if (index == 3) {
            return sneakerSprite4;
        }

        if (index == 4) {
            return sneakerSprite5;
        }

        if (index == 5) {
            return sneakerSprite6;
        }

        if (index == 6) {
            return sneakerSprite7;
        }

        if (index == 7) {
            return sneakerSpriteGray;
        }

        if (index == 8) {
            return sneakerSpriteBGum;
        }

        if (index == 9) {
            return sneakerSpriteBFoot;
        }

        if (index == 10) {
            return sneakerSpriteWhite;
        }

        if (index == 11) {
            useHue = true;
            return sneakerSpriteWhite;
        }

        return standardSprite;
    }
}
