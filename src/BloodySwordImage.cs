/*
 * Keeps a UI Image showing the clean or bloody sprite of a weapon, based on weaponRef.IsBloody();
 * flame images take their alpha from the melee sword charge instead. Awake takes the Image's
 * starting sprite as the clean one. OnEnable picks the right sprite at once. Update re-checks
 * blood only when the shared static counter raised by FlagUrgentCleanThing differs from this
 * instance's local copy. The static isUsingFlameSword flag, set through SetFlameSword, makes flame
 * images fully opaque and visible.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class BloodySwordImage : MonoBehaviour
{
    public GRI_Base weaponRef;
    Image image;
    public Sprite bloodySprite;
    bool init;
    public bool isFlame = false;
    public bool invertedFlame;
    public static bool isUsingFlameSword;

    KatanaSpriteSet firstset = new KatanaSpriteSet();
    bool usesBloodySprite = true;
    KatanaSpriteSet currentSet;

    /// <summary>
    /// This must run before anything swaps the sprite, because whatever the Image holds here
    /// becomes the clean sprite; a null bloodySprite turns the bloody swap off for good.
    /// </summary>
    void Awake()
    {
        image = this.GetComponent<Image>();
        firstset.spriteClean = image.sprite;
        firstset.spriteBloody = bloodySprite;
        usesBloodySprite = bloodySprite != null;
        currentSet = firstset;
    }

    public static void SetFlameSword(bool flamesword)
    {
        isUsingFlameSword = flamesword;
    }


    bool changed;
    public bool shouldBeBloody;

    void Update()
    {

        if (isFlame)
        {
            if (isUsingFlameSword)
            {
                image.color = Color.white;
                image.enabled = isUsingFlameSword;
                return;
            }
            UpdateChargeSword();
            return;
        }

        // Each instance refreshes once per bump of the static counter: after FlagUrgentCleanThing
        // raises it from 4 to 5, every image sees 4 != 5 on its next Update, picks a sprite and
        // stores 5.
        if (localChangeBloodTrigger != changeBloodTrigger)
        {
            if (weaponRef.IsBloody() && usesBloodySprite)
            {
                shouldBeBloody = true;
                ChangeSprite(currentSet.spriteBloody);
            }
            else
            {
                shouldBeBloody = false;
                ChangeSprite(currentSet.spriteClean);
            }

            localChangeBloodTrigger = changeBloodTrigger;
        }

    }

    static int changeBloodTrigger;
    public int localChangeBloodTrigger;

    public static void FlagUrgentCleanThing()
    {
        changeBloodTrigger++;
    }

    void LateUpdate()
    {
        changed = false;
    }

    public bool shouldBeBloody2;
    public bool shouldBeBloody3;
    void OnEnable()
    {
        // The fallback to the player's selected weapon runs only on the first enable of this
        // component.
        if (init == false)
        {
            init = true;

            if (!weaponRef)
            {
                weaponRef = MainPlayer.GetSelectedWeapon().griBase;
            }
        }

        // With the flame sword active the image is forced visible and opaque, then still falls
        // through to the sprite choice below; a flame image without it returns after
        // UpdateChargeSword, which makes its own choice.
        if (isUsingFlameSword)
        {
            image.color = Color.white;
            image.enabled = true;
        }
        else if (isFlame)
        {
            UpdateChargeSword();
            return;
        }



        if (weaponRef.IsBloody() && usesBloodySprite)
        {
            shouldBeBloody2 = true;
            ChangeSprite(currentSet.spriteBloody);
        }
        else
        {
            shouldBeBloody2 = false;
            ChangeSprite(currentSet.spriteClean);
        }
    }

    void UpdateChargeSword()
    {
        image.enabled = true;
        Color col = Color.white;
        // Alpha is the sword charge minus one, so a charge of 1.5 gives 0.5. The inverted image
        // instead rises and falls over the red charge while heating: 0.3 gives 0.3, 1.4 gives 2 -
        // 1.4 = 0.6, and 2 or more gives 0.
        float val = WeaponMelee.currentSwordCharge - 1;
        if (invertedFlame)
        {
            if (WeaponMelee.currentRedSwordCharge > 0 && WeaponMelee.heatingOn)
            {
                val = WeaponMelee.currentRedSwordCharge;

                if (val > 1)
                {
                    val = Mathf.Clamp(val, 0, 2);
                    val = 2 - val;
                }
                val = Mathf.Clamp01(val);
            }
            else
            {
                val = 0;
            }

        }
        val = Mathf.Clamp01(val);
        col.a = val;
        image.color = col;
        if (weaponRef.IsBloody() && usesBloodySprite)
        {
            shouldBeBloody3 = true;
            ChangeSprite(currentSet.spriteBloody);
        }
        else
        {
            shouldBeBloody3 = false;
            ChangeSprite(currentSet.spriteClean);
        }
    }

    void ChangeSprite(Sprite newSprite)
    {
        // sizeDelta is read before the assignment and written back after it, so the rect keeps its
        // size across the swap.
        Vector2 originalScale = image.rectTransform.sizeDelta;
        image.sprite = newSprite;
        image.rectTransform.sizeDelta = originalScale;
    }
}

[Serializable]
public class KatanaSpriteSet
{
    public Sprite spriteClean;
    public Sprite spriteBloody;
}
