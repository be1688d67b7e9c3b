/*
 * AnimatedSpritePack holds one timed frame sequence; AnimatedSpriteRenderer plays an array of
 * packs on a SpriteRenderer, or on a UI Image if none exists. Each Update advances the current
 * pack by a time delta and writes its frame. When a pack reports its end, the renderer moves to
 * the next pack, wrapping to zero, or restarts the same one.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class AnimatedSpritePack
{
    public string name = "ani";
    public Sprite[] frames;
    public float frameTime = 0.07f;
    public bool loop = true;
    public int cycles = 1;
    public bool goToNextAnimationOnEnd = true;

    int remainingCycles;
    internal int currentFrame;
    internal float interval;

    internal void ResetAni()
    {
        interval = frameTime;
        currentFrame = 0;
        remainingCycles = cycles;
    }

    internal Sprite GetFrame()
    {
        return frames[currentFrame];
    }

    /// <summary>
    /// Steps one frame per elapsed frameTime, so a long delta skips frames. A looping pack returns
    /// true on a wrap once remainingCycles is zero: with cycles 1 it plays twice before reporting.
    /// A non-looping pack holds its last frame and returns true on every further step.
    /// </summary>
    internal bool Update(float delta)
    {
        bool ret = false;
        interval -= delta;
        while (interval < 0)
        {
            interval += frameTime;
            currentFrame++;
            if (currentFrame >= frames.Length)
            {
                if (loop)
                {
                    if (remainingCycles > 0)
                    {
                        remainingCycles--;
                    }
                    else
                    {
                        ret = true;
                    }
                    currentFrame = 0;
                }
                else {
                    ret = true;
                    currentFrame--;
                }
            }
        }
        return ret;
    }

    internal void SetRandomFrame()
    {
        // Integer Range excludes its upper bound, so this picks from 0 to Length-2.
        currentFrame = UnityEngine.Random.Range(0, frames.Length - 1);
    }
}

public class AnimatedSpriteRenderer : MonoBehaviour
{
    public AnimatedSpritePack[] aniPacks;
    public bool destroyAfterComplete;
    public bool destroyParentAfterComplete;
    public bool isPlaying = true;
    public bool useUnscaledDeltaTime;

    SpriteRenderer spriteRenderer;
    Image image;
    float interval;
    private bool rendererMode = true;
    public int currentPackIndex;
    public bool jumpToNextPackAfterEnd = true;
    public bool poolMode;
    public bool poolParentDisable = true;
    public bool godForsakenEnableOverride;
    public bool randomStartingFrame;
    public bool animateWithDeltaMovement;
    Vector3 oldpos;

    public AnimatedSpritePack Pack()
    {
        return aniPacks[currentPackIndex];
    }

    void Awake()
    {
        // With no SpriteRenderer, falls back to an Image and sets rendererMode false for Update.
        spriteRenderer = GetComponent<Renderer>() as SpriteRenderer;
        if (!spriteRenderer)
        {
            rendererMode = false;
            image = GetComponent<Image>();
        }
        ResetAni();

        if (animateWithDeltaMovement) {
            oldpos = transform.position;
        }
    }

    private void ResetAni()
    {
        Pack().ResetAni();
        if (randomStartingFrame)
        {
            Pack().SetRandomFrame();
            spriteRenderer.sprite = Pack().GetFrame();
        }
    }

    private void OnEnable()
    {
        if(poolMode)
        {
            if(spriteRenderer == null)
            {
                spriteRenderer = GetComponent<Renderer>() as SpriteRenderer;
            }

            Pack().ResetAni();
            // In pool mode, a reused object shows its first frame at once instead of a stale one.
            spriteRenderer.sprite = Pack().GetFrame();
        }

        isPlaying = true;

        if (godForsakenEnableOverride)//a veces, update no lo invocaba antes de checkear que ya no estubleba
        {
            // Runs one Update during enable, so a frame is assigned in that same frame.
            Update();
        }
    }

    void animationUpdate()
    {
        if (!isPlaying)
            return;

        float delta = Time.deltaTime;
        if (useUnscaledDeltaTime)
        {
            delta = Time.unscaledDeltaTime;
        }
        else if (animateWithDeltaMovement)
        {
            var dif = transform.position - oldpos;
            oldpos = transform.position;
            // Movement shrinks delta by half the distance moved. Example: 0.016 s with 0.1 units
            // moved gives -0.034, pushing the next frame back.
            delta -= dif.magnitude*0.5f;
        }
        
        if (Pack().Update(delta))
        {
            if (jumpToNextPackAfterEnd) 
            {
                currentPackIndex++;
            }
            // Also wraps an index left out of range, so the pack restarts when jumping is off.
            if (currentPackIndex >= aniPacks.Length)
            {
                currentPackIndex = 0;
            }
            Pack().ResetAni();
        }
    }

    public void ChangePack(int index)
    {
        // No range check; the index must be valid before Pack() is read.
        currentPackIndex = index;
        ResetAni();
    }

    void Update()
    {
        animationUpdate();
        if (rendererMode)
            spriteRenderer.sprite = Pack().GetFrame();
        else
            image.sprite = Pack().GetFrame();
    }
}
