/*
 * The static constructor and both drawing methods have empty bodies, and GetTex returns null for
 * any name.
 */
using UnityEngine;

public class FHierarchyIcons
{
    static FHierarchyIcons()
    {

    }

    private static void EvaluateIcons(int instanceId, Rect selectionRect)
    {

    }

    static void DrawIcon(string texName, Rect rect)
    {
        
    }
 
    static Texture2D GetTex(string name)
    {
        return null;
    }
}
