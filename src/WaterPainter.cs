/*
 * Fades this renderer's emission from its starting color to red, or to the censor color when
 * censoring is on, once PaintItRed is called.
 */
using UnityEngine;

public class WaterPainter : MonoBehaviour
{
    public Renderer rend;
    public bool paintingRed;
    Material material;
    Color startColor;
    float ratio = 1;
    void Start()
    {
        if (!rend)
        {
            rend = GetComponent<Renderer>();
        }
        // Renderer.material hands back a per-renderer copy, so only this object's water changes
        // color.
        material = rend.material;
        startColor = material.GetColor("_EmissionColor");
        gameObject.tag = "water";
    }

    void Update()
    {
        if(!paintingRed)
        {
            return;
        }

        // ratio drops 0.5 per second from 1, so the fade completes in 2 seconds and then holds.
        ratio -= Time.deltaTime * 0.5f;
        if(ratio<0)
        {
            ratio = 0;
        }
        Color baseColor = Color.red;
        if(BloodSwitcher.CensorOn())
        {
            baseColor = BloodSwitcher.GetCensorColor();
        }
        material.SetColor("_EmissionColor",Color.Lerp(baseColor, startColor, ratio));
    }

    public void PaintItRed()
    {
        paintingRed = true;
    }
}
