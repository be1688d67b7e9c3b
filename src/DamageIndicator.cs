/*
 * Spawns on-screen damage indicators by cloning a template into the template's own parent. The
 * direction overload spawns an untracked indicator on every call. The attacker overload keeps at
 * most one tracked indicator per attacker and refreshes that one instead of adding another.
 */
using System.Collections.Generic;
using UnityEngine;

public class DamageIndicator : MonoBehaviour
{
    public GameObject indicatorRef;
    List<DamageScreenIndicator> indicators = new List<DamageScreenIndicator>();
    void Awake()
    {
        // The template stays hidden, so only the clones appear on screen.
        indicatorRef.SetActive(false);
    }
    public void ShowDamageDirection(float dmg, Vector3 dir)
    {
        GameObject go;
        go = Instantiate(indicatorRef);
        go.transform.SetParent(indicatorRef.transform.parent, false);
        go.GetComponent<DamageScreenIndicator>().ShowDamageDirection(dmg, dir);
        go.SetActive(true);
    }

    public void ShowDamageDirection(float dmg, CharacterZero attacker)
    {
        bool already = false;
        DamageScreenIndicator dsi;
        // Runs backwards so RemoveAt does not skip entries. Destroyed indicators compare equal to
        // null through Unity's equality and are pruned. The loop does not stop at a match, so
        // pruning always finishes, and HasSameAttacker resets the lifetime of the match as a side
        // effect.
        for (int i = indicators.Count - 1; i >= 0; i--)
        {
            if (indicators[i] == null)
            {
                indicators.RemoveAt(i);
            }
            else
            {
                // A null attacker never matches, so every call with a null attacker adds a new
                // indicator.
                if (attacker != null)
                {
                    if (indicators[i].HasSameAttacker(attacker))
                    {
                        already = true;
                    }
                }
            }

        }
        if (already)
        {
            return;
        }


        GameObject go;
        go = Instantiate(indicatorRef);
        go.transform.SetParent(indicatorRef.transform.parent, false);
        dsi = go.GetComponent<DamageScreenIndicator>();
        dsi.ShowDamageAttacker(dmg, attacker);
        go.SetActive(true);
        indicators.Add(dsi);
    }
}
