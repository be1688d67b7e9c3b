/*
 * Flickers one visual target by tinting it toward spriteFlickColor2 with a fresh random amount
 * each unpaused frame. Awake picks the target from the assigned sprite, image, canvas group or
 * text mesh in that order, falling back to components on this object. Flicker alternates between
 * flickTime-long active stretches and cooldown-long rests with no tint.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SpriteFlicker : MonoBehaviour
{
    public float minIntensity;

    [Tooltip("Maximum random light intensity")]
    public float maxIntensity = 1f;

    [Tooltip("How much to smooth out the randomness; lower values = sparks, higher = lantern")]
    [Range(1, 50)]
    public int smoothing = 5;

    Queue<float> smoothQueue;
    float lastSum = 0;

    public SpriteRenderer sprite;
    float originalIntensity = -666f;
    FlickSprMode flicksprmode = FlickSprMode.nada;
    /// <summary>
    /// With both timers at −1 the phase flips every frame: one frame flickering, the next at rest.
    /// </summary>
    public float cooldown = -1;
    public float flickTime = -1;
    public float currCooldown;
    public Color spriteFlickColor2 = Color.gray;
    bool onCooldown;
    public Image image;
    public CanvasGroup canvasgroup;
    public TextMesh textmesh;

    enum FlickSprMode
    {
        sprite,
        image,
        canvasgroup,
        nada,
        textmesh
    }

    public void Reset()
    {
        smoothQueue.Clear();
        lastSum = 0;
    }

    private void Awake()
    {
        if (sprite)
        {
            flicksprmode = FlickSprMode.sprite;
        }
        else if (image)
        {
            flicksprmode = FlickSprMode.image;
        }
        else if (canvasgroup)
        {
            flicksprmode = FlickSprMode.canvasgroup;
        }
        else if (textmesh)
        {
            flicksprmode = FlickSprMode.textmesh;
        }
        else
        {
            // Fallback when nothing was assigned: a SpriteRenderer here wins, else an Image; with
            // neither, mode stays nada and Update tints nothing.
            if (!sprite)
            {
                sprite = GetComponent<SpriteRenderer>();
                if (sprite != null)
                {
                    flicksprmode = FlickSprMode.sprite;
                }
            }
            if (!sprite)
            {
                image = GetComponent<Image>();
                if (image)
                {
                    flicksprmode = FlickSprMode.image;
                }

            }
        }
    }

    // Initialize the smoothing queue
    void Start()
    {
        smoothQueue = new Queue<float>(smoothing);
    }

    // Update is called once per frame
    void Update()
    {
        if (MadMulletCopTM.IsGamePaused()) { return; }
        // pop off an item if too big
        while (smoothQueue.Count >= smoothing)
        {
            lastSum -= smoothQueue.Dequeue();
        }

        // Generate random new item, calculate new average
        float newVal = UnityEngine.Random.Range(minIntensity, maxIntensity);
        smoothQueue.Enqueue(newVal);
        lastSum += newVal;
        // Tint amount. With min 0 and max 1, a value of 0.3 gives 0.3. With min 0.5 and max 1, 0.8
        // gives 0.6.
        float addVal = (newVal - minIntensity)/(maxIntensity-minIntensity);

        currCooldown -= Time.unscaledDeltaTime;
        // During the rest phase the tint is 0, leaving the target white or fully opaque.
        if (onCooldown)
        {
            addVal = 0;
        }
        // Phases run on unscaled time, so they keep their length under slow motion; only the pause
        // check stops them.
        if (currCooldown < 0)
        {
            if (onCooldown)
            {
                currCooldown = flickTime;
                onCooldown = false;
            }
            else
            {
                currCooldown = cooldown;
                onCooldown = true;
            }
        }

        if (flicksprmode == FlickSprMode.sprite)
        {
            sprite.color = Color.Lerp(Color.white, spriteFlickColor2, addVal);
        }
        else if (flicksprmode == FlickSprMode.image)
        {
            image.color = Color.Lerp(Color.white, spriteFlickColor2, addVal);
        }
        else if (flicksprmode == FlickSprMode.canvasgroup)
        {
            // Canvas group mode uses only the alpha of spriteFlickColor2.
            canvasgroup.alpha = Mathf.Lerp(1, spriteFlickColor2.a, addVal);
        }
        else if (flicksprmode == FlickSprMode.textmesh)
        {
            textmesh.color = Color.Lerp(Color.white, spriteFlickColor2, addVal);
        }
    }
}
