/*
 * Scene-wide lookup, held in the static instance, from pickup type to icon sprite and from chapter
 * index to box art. A later IconMap only disables itself, so the first one to wake stays in use.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class IconMap : MonoBehaviour
{
    public IconMapData[] icons;
    public Sprite[] chaptersBoxArt;
    public static IconMap instance;
    private void Awake()
    {
        if (!instance)
        {
            instance = this;
        }else
        {
            this.enabled= false;
        }
    }
    public static Sprite GetIcon(Pickup.PickupType pk)
    {
        // Linear search where the first matching entry wins; null means no entry has that type.
        for (int i = 0; i < instance.icons.Length; i++)
        {
            if (instance.icons[i].pickuptype == pk)
            {
                return instance.icons[i].icon;
            }
        }
        return null;
    }
    internal static Sprite GetChapterBoxArt(int i)
    {
        // Out-of-range indices are clamped, so -1 gives the first box art and 99 the last; an
        // empty array still throws.
        i = Mathf.Clamp(i,0,instance.chaptersBoxArt.Length-1);
        return instance.chaptersBoxArt[i];
    }
}

[Serializable]
 public class IconMapData
{
    public Sprite icon;
    public Pickup.PickupType pickuptype;
}
