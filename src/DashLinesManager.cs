/*
 * Shows the dash speed-lines overlay as a single shared instance. It is stretched to the camera's
 * width each frame and plays its sprite frames in a loop while a dash value is set. SetValue is
 * the outside input. Update starts the dash when the value becomes non-zero and ends it when the
 * value drops to zero or below. The slide sound starts and stops with the dash and restarts when
 * the duct state changes mid-dash.
 */
using UnityEngine;
using Ports.Utils;

public class DashLinesManager : MonoBehaviour
{
    public static DashLinesManager instance;
    public float currentDashValue;
    private bool onDash;
    public Sprite[] dashFrames;
    private SpriteRenderer renderer;
    private Color currentColor;
    private int cframe;
    public float frame = 0.07f;
    private float currentFrameTime = 0.07f;
    private bool onDuct;

    void Awake()
    {
        // The first instance becomes the shared one. Any later duplicate disables its own
        // GameObject.
        if (!instance)
        {
            instance = this;
            renderer = GetComponent<SpriteRenderer>();
            currentColor = renderer.color;
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    // Use this for initialization
    void Start()
    {
        if (instance == this)
        {
            // ExitDash hides the renderer even when no dash was active, so the overlay starts
            // hidden.
            ExitDash();
        }
    }

    public static float ToSingle(double value)
    {
        return (float)value;
    }

    // Update is called once per frame
    void Update()
    {
        var scale = transform.localScale;
        if (!CameraCache.exists)
        {
            return;
        }

        // The width is the orthographic view width times 0.0014. For example, size 5 at 1920×1080
        // gives 5·2·1.778 ≈ 17.78, so scale.x ≈ 0.0249.
        scale.x = ToSingle(CameraCache.main.orthographicSize * 2d * Screen.width / Screen.height) * .0014f;
        transform.localScale = scale;

        // Any non-zero value starts the dash, including a negative one. The check just below then
        // ends it again in the same frame.
        if (!onDash && currentDashValue != 0)
        {
            InitDash();
        }

        if (onDash)
        {
            if (currentDashValue <= 0)
            {
                ExitDash();
                return;
            }
            currentFrameTime -= Time.deltaTime;
            if (currentFrameTime < 0f)
            {
                // Adding the frame time instead of resetting keeps the leftover time, so the frame
                // rate stays steady when frames run long.
                currentFrameTime += frame;
                ShowNextFrame();
            }
        }
    }

    private void ShowNextFrame()
    {
        this.cframe++;
        if (cframe >= dashFrames.Length)
        {
            cframe = 0;
        }
        renderer.sprite = dashFrames[cframe];
    }

    private void ExitDash()
    {
        renderer.enabled = false;
        // The renderer is hidden first. The slide sound only stops if a dash was actually active.
        if (!onDash) return;
        onDash = false;
        PlayerSoundHelper.PlaySoundSlide(false, onDuct);
    }

    void OnDestroy()
    {
        PlayerSoundHelper.PlaySoundSlide(false, onDuct);
    }

    void OnDisable()
    {
        if (onDash)
        {
            ExitDash();
        }
    }

    private void InitDash()
    {
        onDash = true;
        renderer.enabled = true;
        PlayerSoundHelper.PlaySoundSlide(true, onDuct);
    }

    internal static void SetValue(float value, bool onDuct = false)
    {
        // The sound needs a restart only when a positive value arrives during an active dash and
        // the duct state has changed. Stopping and then starting the slide switches it to the new
        // duct variant.
        var needsUpdateSound = value > 0 && instance.onDash && instance.onDuct != onDuct;
        instance.onDuct = onDuct;
        instance.currentDashValue = value;
        if (needsUpdateSound)
        {
            Debug.Log("<color=cyan> NEEDS UPDATE: " + onDuct + "</color>");
            PlayerSoundHelper.PlaySoundSlide(false, onDuct);
            PlayerSoundHelper.PlaySoundSlide(true, onDuct);
        }
    }
}
