/*
 * Draws one HUD icon per body by cloning a hidden template RectTransform. RefreshBodyCount
 * destroys the old clones and lays out new ones centered, shrinking them when they would overflow
 * 1000 units. AddToBodyCount increments the count, redraws unless in trailer mode, and flags an
 * achievement at 10. OnEnable takes over the static instance, and GetBodyCount returns 0 when
 * there is none.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class BodyCounter : MonoBehaviour
{
    public static BodyCounter instance;
    public RectTransform bodyCountRef;
    List<GameObject> bodycount = new List<GameObject>();
    int bodyc;

    void OnEnable()
    {
        instance = this;
        bodyCountRef.gameObject.SetActive(false);
        RefreshBodyCount(0);
    }

    public void RefreshBodyCount (int v) 
    {
        bodyc = v;
        foreach (var item in bodycount)
        {
            Destroy(item);
        }
        bodycount.Clear();
        // Zero or a negative count leaves only the hidden template.
        if (v <= 0) return;
        float newSpot = 0f;
        float widthmax = 1000;

        // This is how many unscaled icons fit across 1000 units. With an icon width of 50, that is
        // 20.
        int minHorizontal = Mathf.RoundToInt(widthmax / bodyCountRef.sizeDelta.x);
        float scale = 1;

        int maxPerLine = 24;
        int bodpos = v;

        // With width 50 and v=30, bodpos is capped at 24 and scale = (1000/24)/50 ≈ 0.833, so 24
        // icons about 41.7 wide fill 1000. For v ≤ 20 the scale stays 1.
        if (v > minHorizontal)
        {
            if (bodpos > maxPerLine) bodpos = maxPerLine;
            scale = (widthmax / bodpos) / bodyCountRef.sizeDelta.x;
        }

        newSpot = bodpos * bodyCountRef.sizeDelta.x * scale;
        // This starts half the row width to the left, then shifts by half an icon, so the row is
        // centered on the template's x.
        newSpot = (newSpot * -0.5f) + (bodyCountRef.sizeDelta.x * bodyCountRef.transform.localScale.x  * scale * 0.5f);

        int jump = 0;
        int ident = 0;

        for (int i = 0; i < v; i++)
        {
            GameObject newBodyIcon = Instantiate(bodyCountRef.gameObject, bodyCountRef.transform.position, bodyCountRef.transform.rotation, bodyCountRef.transform.parent);
            RectTransform newRT = newBodyIcon.transform as RectTransform;
            Vector2 fsp = newRT.anchoredPosition;
            // localScale is still the template's here, because it is multiplied only on the next
            // lines.
            fsp.x = newSpot + (jump * newRT.sizeDelta.x * newRT.transform.localScale.x * scale);
            // ident goes negative, so subtracting it raises y, and each new row sits above the
            // previous one.
            fsp.y -= ident * newRT.sizeDelta.y * newRT.transform.localScale.y * scale;
            newRT.transform.localScale *= scale;
            jump++;
            // A new row starts after 24 icons, as many as the width was scaled for.
            if (jump >= maxPerLine)
            {
                jump = 0;
                ident--;
            }
            newRT.anchoredPosition = fsp;
            newBodyIcon.SetActive(true);
            bodycount.Add(newBodyIcon);
        }
    }
    internal void AddToBodyCount()
    {
        bodyc ++;
        // In trailer mode the count still rises, but the icons are not redrawn and the achievement
        // is not flagged.
        if (GameDataHelper.i.trailerMode) return;
        RefreshBodyCount(bodyc);
        if (bodyc >= 10) GameDataHelper.FlagAchievCount(Achievements.AchieveID.BLOODY_MARY);
    }

    public static int GetBodyCount()
    {
        if (!instance) return 0;
        return instance.bodyc;
    }
}
