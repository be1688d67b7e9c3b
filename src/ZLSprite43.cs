/*
 * Frame-by-frame sprite animator that drives a SpriteRenderer on the same object or, if there is
 * none, a UI Image. Each Update subtracts elapsed scaled or unscaled time from interval, or with
 * animateWithDeltaMovement half the distance moved. It then steps one frame for each frameTime
 * consumed and writes sprites[currentFrame] to the target. A non-looping animation holds its last
 * frame and then disables, returns to the pool or destroys the object, depending on the flags.
 * PlayAnimation and PlayAnimationNow restart from frame 0.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ZLSprite43 : MonoBehaviour { 
    public bool isPlaying = true;
    public float frameTime = 0.07f;
    public Sprite[] sprites;
    public bool loop = true;
    public int currentFrame = 0;
    public bool destroyAfterComplete = false;
    public bool destroyParentAfterComplete = false;
    public bool useUnscaledDeltaTime=false;
    public int numFrames;
    private SpriteRenderer spriteRenderer;
    private bool rendererMode = true;
    private Image image;
    private float interval;
    public bool poolMode ;
    public bool poolParentDisable = true;
    public bool poolDisable = true;
    public bool godForsakenEnableOverride=false;
    public bool randomStartingFrame;
    public bool animateWithDeltaMovement;
    private bool animationEnded = false;
    public PanPoolable panPoolable;
    private Vector3 oldpos;

    public SpriteRenderer GetSpriteRenderer() { return spriteRenderer; }

    private void Awake() {
        spriteRenderer = GetComponent<Renderer>() as SpriteRenderer;
        if (!spriteRenderer) {
            rendererMode = false;
            image = GetComponent<Image>();
        }
        numFrames = sprites.Length;
		if (randomStartingFrame) {
			// The int overload excludes its max, so with 8 sprites the start frame is 0 to 6 and
			// the last frame is never picked.
			currentFrame = UnityEngine.Random.Range(0,numFrames-1);
			frameTime *= UnityEngine.Random.Range(0.9f,1.1f);
        }

        if (animateWithDeltaMovement) {
            oldpos = transform.position;
        }
    }

	/// <summary>
	/// Keeps currentFrame and interval, so the new sprite set continues from the same index.
	/// </summary>
	public void playAnimation(Sprite[] sprites) {
		this.sprites = sprites;
		numFrames = sprites.Length;
        animationEnded = false;
	}

    private void OnEnable() {
        // The first frame drawn after a reuse is frame 0, not the frame left from the previous
        // run.
        if (poolMode) {
            currentFrame = 0;
            if (spriteRenderer == null) spriteRenderer = GetComponent<Renderer>() as SpriteRenderer;
            if (rendererMode)
                spriteRenderer.sprite = sprites[currentFrame];
            else
                image.sprite = sprites[currentFrame];
        }
        isPlaying = true;

        // The override steps at once without resetting interval, so time left over from before
        // carries into this enable.
        if (godForsakenEnableOverride) {
            Update();
        } else interval = frameTime;
    }
    public bool AnimationEnded() { return animationEnded; }
    private void animationUpdate() {
        if(!isPlaying)return;
        if (useUnscaledDeltaTime) {
            interval -= Time.unscaledDeltaTime;
        } else {
            if (animateWithDeltaMovement) {
                Vector3 dist = transform.position-oldpos;
                oldpos = transform.position;
                // Movement drives the timing: with frameTime 0.07, one frame passes per 0.14 units
                // moved.
                interval -= dist.magnitude * 0.5f;
            }
            else
            interval -= Time.deltaTime;
		}
        // A long step can advance several frames at once. With frameTime 0.07 and interval 0.02, a
        // 0.2 s delta gives -0.18, and three additions (-0.11, -0.04, 0.03) advance 3 frames.
        while (interval < 0) {
            
			interval += frameTime;
            currentFrame++;
            if (currentFrame >= numFrames) {
                if (loop) {
                    currentFrame = 0;
                } else {
                    animationEnded = true;
                    // Pool mode takes precedence in this order: parent disable, self disable, then
                    // panPoolable. The destroy flags apply only outside pool mode.
                    if (poolMode) {
                        if (poolParentDisable) {
                            transform.parent.gameObject.SetActive(false);
                        } else if (poolDisable) {
                            gameObject.SetActive(false);
                        } else if(panPoolable) {
                            panPoolable.ReturnToPool();
                        }
                    } else if (destroyAfterComplete) {
                        Destroy(gameObject);
                    } else if (destroyParentAfterComplete) {
                        Destroy(gameObject.transform.parent.gameObject);
                    }
                    // Stepping back keeps sprites[currentFrame] in range. isPlaying stays true, so
                    // this end handling runs again on every later frame step.
                    currentFrame--;
                }
            }
		}
    }
    private void Update() {
        animationUpdate();
        if (rendererMode)
            spriteRenderer.sprite = sprites[currentFrame];
        else
            image.sprite = sprites[currentFrame];
    }
    /// <summary>
    /// Unlike PlayAnimation, this draws frame 0 of the new set immediately instead of on the next
    /// Update.
    /// </summary>
    public void PlayAnimationNow(Sprite[] sprites) {
        currentFrame = 0;
        interval = frameTime;
        playAnimation(sprites);
        isPlaying = true;
        
        if (rendererMode)
            spriteRenderer.sprite = sprites[currentFrame];
        else
            image.sprite = sprites[currentFrame];
    }

    public void PlayAnimation() {
        currentFrame = 0;
        interval = frameTime;
        playAnimation(sprites);
        isPlaying = true;
    }
}
