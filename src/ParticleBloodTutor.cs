/*
 * Switches blood visuals between normal and censored, following BloodSwitcher.CensorOn. This runs
 * on Awake and whenever UpdateCensor is called again. With censoring on, it recolors particle
 * start colors, censors each listed material entry through the BloodSwitcher references and swaps
 * in replacement sprites. With it off, it restores the material entries. Each material entry
 * records its original value on first use, so later calls can put it back.
 */
using System.Collections.Generic;
using UnityEngine;

public class ParticleBloodTutor : MonoBehaviour
{
    public ParticleSystem[] particleSystems;
    public MatBlodData[] tintMaterials;
    public MatBlodData2[] textureMaterials;
    public MatBlodData3[] sprites;
    void Awake()
    {
        UpdateCensor();
    }

    public void UpdateCensor()
    {
        if (BloodSwitcher.CensorOn())
        {
            foreach (ParticleSystem p in particleSystems)
            {
                // MinMaxGradient and MainModule are structs, so the color is set on a copy and
                // written back through the module's startColor setter.
                ParticleSystem.MinMaxGradient c = p.main.startColor;
                c.color = BloodSwitcher.GetCensorColor();
                ParticleSystem.MainModule e = p.main;
                e.startColor = c;
            }
            foreach (MatBlodData m in tintMaterials)
            {
                BloodSwitcher.instance.GetMaterialTintRef(m, m.renderer.material).ApplyCensorship(true);
            }
            foreach(MatBlodData2 m2 in textureMaterials)
            {
                BloodSwitcher.instance.GetMaterialTexRef(m2, m2.renderer.material).ApplyCensorship(true);
            }
            foreach (MatBlodData3 m3 in sprites)
            {
                m3.renderer.sprite = m3.sprite;
            }
            return;
        }
        foreach (MatBlodData m in tintMaterials)
        {
            BloodSwitcher.instance.GetMaterialTintRef(m, m.renderer.material).ApplyCensorship(false);
        }
        foreach (MatBlodData2 m2 in textureMaterials)
        {
            BloodSwitcher.instance.GetMaterialTexRef(m2, m2.renderer.material).ApplyCensorship(false);
        }
    }
}
[System.Serializable]
public class MatBlodData
{
    public string propertyName = "_Tint";
    public Renderer renderer;
    public Material m;
    /// <summary>
    /// -1 means the original color has not been captured yet; 1 and 0 record the last censored or
    /// restored state.
    /// </summary>
    public int isCensored = -1;
    private Dictionary<string,Color> propertiesChanged = new();
    private Color originalColor;
    internal void ApplyCensorship(bool v)
    {
        if (isCensored == -1)
        {
            // Captured only on the first call, so restoring returns the color read before this
            // object first changed it.
            originalColor = m.GetColor(propertyName);
        }
        if (v)
        {
            isCensored = 1;
        }
        else
        {
            isCensored = 0;
        }
        if (v)
        {
            m.SetColor(propertyName, BloodSwitcher.GetCensorColor());
        }
        else
        {
            m.SetColor(propertyName, originalColor);
        }
    }

   internal void CensorIt(bool v, string propertyName, Material m)
    {
        this.m = m;
    }
}
[System.Serializable]
public class MatBlodData2
{
    public string propertyName = "_MainTexture";
    public Renderer renderer;
    public Texture2D texture;
    public int isCensored = -1;
    private Texture2D textureOriginal;
    public Material m;
    internal void ApplyCensorship(bool v)
    {
        
        if (isCensored == -1)
        {
            // A texture that is not a Texture2D is stored as null, and null is then what restoring
            // sets.
            textureOriginal = m.GetTexture(propertyName) as Texture2D;
        }
        if (v)
        {
            isCensored = 1;
        }
        else
        {
            isCensored = 0;
        }
        if (v)
        {
            m.SetTexture(propertyName, texture);
        }
        else
        {
            m.SetTexture(propertyName, textureOriginal);
        }
    }
}
[System.Serializable]
public class MatBlodData3
{
    public SpriteRenderer renderer;
    /// <summary>
    /// Sprite assigned to the renderer while censoring is on.
    /// </summary>
    public Sprite sprite;
}
