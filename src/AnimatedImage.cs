/*
 * Cycles an Image component through a sprite array, showing the next frame each time a countdown
 * timer drops below zero. Init caches the Image on first use, so ForcePlayZero and SetLooping also
 * work when called before Start. Non-looping playback stops on the last frame and can deactivate
 * the object.
 */
using UnityEngine;
using UnityEngine.UI;

public class AnimatedImage : MonoBehaviour {
    public Sprite[] frames;
    public float frameTime = 0.07f;
    public bool looping = true;

    Image image;
    float timer;
    int fri = 0;
    public bool useUnscaledDeltaTime = false;
    public bool replayOnEnable = false;
    public bool disableOnFinish = false;
    private bool initiated = false;
    void Start(){
        Init();
        
    }

    private void OnEnable()
    {
        // Restarts from frame 0 each time the object is re-enabled, instead of resuming from the
        // frame where it stopped.
        if(replayOnEnable) ForcePlayZero();
    }

    private void Init()
    {
        if (initiated) return;
        image = GetComponent<Image>();
        initiated = true;
    }

    void Update()
    {
        if (useUnscaledDeltaTime) timer -= Time.unscaledDeltaTime;
        else timer -= Time.deltaTime;

        if (timer < 0) {
            timer = frameTime;
            NextFrame();
        }
    }

    public void ForcePlayZero() {
        Init();
        // Starting at -1 lets the increment in NextFrame land on frame 0, and the timer reset
        // gives that frame a full frameTime on screen.
        fri = -1;
        timer = frameTime;
        NextFrame();
    }

    public void SetLooping(bool loop) {
        Init();
        looping = loop;
    }

    void NextFrame() {
        // Example with 4 frames and looping off: fri advances to 3 and then stops, and later calls
        // take the else branch, which deactivates the object if disableOnFinish is set.
        if (looping || fri < frames.Length-1) {
            fri++;
            if (fri >= frames.Length)
            {
                fri = 0;
                
            }
            image.sprite = frames[fri];
        }else if (disableOnFinish) gameObject.SetActive(false);
    }

}
