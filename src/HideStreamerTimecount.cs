/*
 * Keeps the static NeedToHide true while at least one instance is enabled, tracking enabled
 * instances in a static list.
 */
using System.Collections.Generic;
using UnityEngine;


    public class HideStreamerTimecount : MonoBehaviour
    {
    private static List<HideStreamerTimecount> liss = new List<HideStreamerTimecount>();
    public static bool NeedToHide = false;

    void OnEnable()
    {
        // The Contains checks list each instance once, so the count matches the enabled objects.
        if (!liss.Contains(this))
        {
            liss.Add(this);
            CheckPurpose();
        }
    }
    void OnDisable()
    {
        if (liss.Contains(this))
        {
            liss.Remove(this);
            CheckPurpose();
        }
    }

    void CheckPurpose()
    {
        NeedToHide = liss.Count > 0;
    }
}
