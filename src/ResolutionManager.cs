/*
 * Builds, on first access, one shared list of the display's resolution sizes with each width and
 * height listed once, and keeps an index into it for the size in use. The current window size is
 * always in the list, so the index starts valid. SwitchResolution steps the index and clamps it to
 * the list's ends, while SetResolution applies the size at an index and keeps the fullscreen
 * state.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The screen resolutions the display offers (each size once) and the one in use.
/// </summary>
public class ResolutionManager
{
    private static ResolutionManager instance;

    public static ResolutionManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new ResolutionManager();
            }
            return instance;
        }
    }

    private List<Vector2> resolutions = new List<Vector2>();

    private int currentIndex;

    private ResolutionManager()
    {
        foreach (Resolution r in Screen.resolutions)
        {
            Vector2 size = new Vector2(r.width, r.height);
            if (!resolutions.Contains(size))
            {
                resolutions.Add(size);
            }
        }
        Vector2 current = new Vector2(Screen.width, Screen.height);
        // Vector2 equality finds the window's size. A size the display doesn't list, such as a
        // 1000 x 700 window, is appended as the last entry.
        currentIndex = resolutions.IndexOf(current);
        if (currentIndex < 0)
        {
            resolutions.Add(current);
            currentIndex = resolutions.Count - 1;
        }
    }

    public List<Vector2> GetResolutionsList()
    {
        return resolutions;
    }

    public int GetCurrentResolutionIndex()
    {
        return currentIndex;
    }

    public string GetCurrentResolutionText()
    {
        Vector2 size = resolutions[currentIndex];
        return (int)size.x + " x " + (int)size.y;
    }

    public bool IsFullscreen()
    {
        return Screen.fullScreen;
    }

    public void ToggleFullscreen(bool fullscreen)
    {
        Screen.fullScreen = fullscreen;
    }

    public void SwitchResolution(bool next)
    {
        // Stepping past either end reapplies the end size: from index 0, stepping back gives
        // Clamp(-1, 0, n - 1) = 0.
        SetResolution(Mathf.Clamp(currentIndex + (next ? 1 : -1), 0, resolutions.Count - 1));
    }

    public void SetResolution(int index)
    {
        currentIndex = index;
        Screen.SetResolution((int)resolutions[index].x, (int)resolutions[index].y, Screen.fullScreen);
    }
}
