/*
 * Switches the CanvasScaler on these objects to match height on wide screens and width otherwise.
 * Enabled instances register in a static list. A resolution change recomputes the shared choice
 * and pushes it to all of them, and instances enabled later apply the last choice at once.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections.Generic;

public class CanvasScalerCompanion : MonoBehaviour {

    private static List<CanvasScalerCompanion> csc = new List<CanvasScalerCompanion>();
    private CanvasScaler canvasScaler;
    private static bool favorWide;
    private static bool orderReceived = false;

    private void OnEnable() {
        csc.Add(this);
        if(orderReceived) {
            UpdateRatio(favorWide);
        }
    }

    private void OnDisable() {
        csc.Remove(this);
    }

    internal static void FlagResolutionChanged(int x, int y) {
        GetAspectRatio(x, y, true);
        float aspect = (float)Screen.width / (float)Screen.height;
        // A screen counts as wide at 1.67:1 or more, so 1920x1080 (1.78) matches height and
        // 1280x1024 (1.25) matches width.
        favorWide = (aspect >= 1670f / 1000f);
        Debug.Log("favor wide: " + favorWide.ToString() + " aspect" + aspect.ToString() + " res: "  + x.ToString() + "/" + y.ToString());
        foreach(CanvasScalerCompanion comp in csc) {
            comp.UpdateRatio(favorWide);
        }
        orderReceived = true;
    }

    private void UpdateRatio(bool favorWide) {
        if(!canvasScaler) {
            canvasScaler = GetComponent<CanvasScaler>();
        }
        canvasScaler.matchWidthOrHeight = favorWide ? 1 : 0;
        
    }

    public static Vector2 GetAspectRatio(int x, int y, bool debug) {
        float ratio = (float)x / (float)y;

        int mod = 0;
        // This finds the smallest multiplier that makes the ratio a whole number to two decimals.
        // For 1920x1080 the ratio is 1.7778 and first becomes whole at 9 (16.00), so the result is
        // (16, 9).
        do {
            mod = mod + 1;
        } while (System.Math.Round(ratio * mod, 2) != Mathf.RoundToInt(ratio * mod));
        if (debug) {
            float aspect = (float)x / (float)y;
            Debug.Log("Aspect ratio is " + (ratio * mod) + ":" + mod + " (Resolution: " + x + "x" + y + ") Aspect: " +  + aspect);
        }
        return new Vector2((float)System.Math.Round(ratio * mod, 2), (float)mod);
    }
}
