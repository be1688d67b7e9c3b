/*
 * A singleton for how blood is shown. The first instance to Awake becomes the instance, and later
 * copies deactivate themselves. CensorOn reads the inverse of the red-blood setting. SetBlood
 * writes a hue threshold into the listed sprite materials. Two static dictionaries keyed by
 * material instance ID hold one record per material.
 */
using System.Collections.Generic;
using UnityEngine;

public class BloodSwitcher : MonoBehaviour
{
    public Color censorColor = Color.green;
    public static BloodSwitcher instance;
    public Material [] spriteMaterials;
    Color[] tintColors;

    private void Awake()
    {
        if(!instance)
        {
            instance = this;
        }
        else
        {
            this.gameObject.SetActive(false);
        }
    }

    internal static bool CensorOn() 
    {
        return !MadMulletCopTM.instance.UsesRedBloodSetting();
    }
    public static Color GetCensorColor()
    {
        return instance.censorColor;
    }

    public static void SetBlood (bool useBlood)
    {
        foreach (Material item in instance.spriteMaterials)
        {
            // The threshold is 0 with blood on and 0.15 when censored. Writing to the Material
            // asset changes every renderer that uses it.
            float useblood = useBlood? 0 : 0.15f;
            item.SetFloat("_HueThreshold", useblood);
        }
    }

    /// <summary>
    /// These maps are static, so they are shared by all instances and persist across scenes.
    /// </summary>
    static Dictionary<int, MatBlodData> bloodTintMaterials = new Dictionary<int, MatBlodData>();
    static Dictionary<int, MatBlodData2> bloodTexMaterials = new Dictionary<int, MatBlodData2>();

    internal MatBlodData GetMaterialTintRef(MatBlodData r, Material m)
    {
        int guid = m.GetInstanceID();
        // The first call for a material copies propertyName and renderer from r into a new record.
        // Later calls return that stored record and ignore r's fields.
        if(!bloodTintMaterials.ContainsKey(guid))
        {
            MatBlodData mm = new MatBlodData();
            mm.m = m;
            mm.propertyName = r.propertyName;
            mm.renderer = r.renderer;
            bloodTintMaterials.Add(guid, mm);
            return mm;
        }
        return bloodTintMaterials[guid];
    }

    internal MatBlodData2 GetMaterialTexRef(MatBlodData2 r, Material m)
    {
        int guid = m.GetInstanceID();
        if(!bloodTexMaterials.ContainsKey(guid))
        {
            // Same caching as for tints, but the record also copies the texture.
            MatBlodData2 mm = new MatBlodData2();
            mm.m = m;
            mm.propertyName = r.propertyName;
            mm.renderer = r.renderer;
            mm.texture = r.texture;
            bloodTexMaterials.Add(guid, mm);
            return mm;
        }
        return bloodTexMaterials[guid];
    }
}
