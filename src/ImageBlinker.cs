using UnityEngine;
using UnityEngine.UI;

public class ImageBlinker : MonoBehaviour
{

    public float blinkTime = 0.125f;

    private MaskableGraphic img;
    private float intv;
    // Use this for initialization
    void Start()
    {
        img = GetComponent<MaskableGraphic>();
    }

    // Update is called once per frame
    void Update()
    {
        // intv starts at 0, so the image toggles on the first frame. Adding blinkTime back keeps
        // the blink rate steady when frames run long.
        intv -= Time.deltaTime;
        if (intv < 0)
        {
            intv += blinkTime;
            img.enabled = !img.enabled;
        }
    }
}
