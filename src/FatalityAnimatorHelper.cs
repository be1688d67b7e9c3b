/*
 * Chooses which fatality art to show for an enemy and plays the punch and finish sounds.
 * SetCharData hides every configured image set, then shows the first entry whose enemyName occurs
 * in the given name and remembers that entry. The sound methods use the remembered entry's event
 * overrides when they are non-empty, and they also flag the finish hit on the player.
 */
using System;
using FMODUnity;
using UnityEngine;
using UnityEngine.UI;

public class FatalityAnimatorHelper : MonoBehaviour
{
    public FatalityCharData[] fatalityCharData;

    public EventReference standardPunchSound;

    public EventReference standardFinishMelee;

    private FatalityCharData lastCharData;

    public void PlayPunchSound()
    {
        // lastCharData keeps the last match; a call to SetCharData that matches nothing leaves it
        // unchanged.
        if (lastCharData != null && lastCharData.punchEventOverride != "")
        {
            FMODUnity.RuntimeManager.PlayOneShotAttached(lastCharData.punchEventOverride, MainPlayer.instance.gameObject);
        }
        else
        {
            FMODUnity.RuntimeManager.PlayOneShotAttached(standardPunchSound, MainPlayer.instance.gameObject);
        }
        if(MainPlayer.instance)
        {
            MainPlayer.FlagFinishHit(0);
        }
    }

    public void PlayFinishMeleeSound()
    {
        if (lastCharData != null && lastCharData.killEventOverride != "")
        {
            FMODUnity.RuntimeManager.PlayOneShotAttached(lastCharData.killEventOverride, MainPlayer.instance.gameObject);
        }
        else
        {
            FMODUnity.RuntimeManager.PlayOneShotAttached(standardFinishMelee, MainPlayer.instance.gameObject);
        }
        if(MainPlayer.instance)
        {
            MainPlayer.FlagFinishHit(1);
        }
    }

    public void SetCharData(string charName)
    {
        foreach (var item in fatalityCharData)
        {
            int iRef = 0;
            foreach (var image in item.imageSet)
            {
                image.enabled = false;

                // skipIndex keeps one image object active. The default of -1 matches no index, so
                // all of them are deactivated.
                if (iRef != item.skipIndex)
                {
                    image.gameObject.SetActive(false);
                }
                iRef++;
            }
        }

        foreach (var item in fatalityCharData)
        {
            // This is a substring match: "BigThug_02" matches enemyName "Thug", and an empty
            // enemyName matches any name.
            bool enableIt = charName.Contains(item.enemyName);

            foreach (var image in item.imageSet)
            {
                image.enabled = enableIt;
                image.gameObject.SetActive(true);
            }

            if(enableIt)
            {
                foreach (var item2 in item.imagesToDisableLater)
                {
                    item2.enabled = false;
                }
            }

            if (enableIt)
            {
                lastCharData = item;
                // Entries after the match stay deactivated, while earlier entries are reactivated
                // with their images disabled.
                break;
            }
        }
    }
}

[Serializable]
public class FatalityCharData
{
    public string enemyName;
    public GameObject[] spriteSet;
    public Image[] imageSet;
    public Image[] imagesToDisableLater;

    public GameObject[] gameObjectsToDisableLater;
    public int skipIndex = -1;

    public string punchEventOverride = "";
    public string killEventOverride = "";
}
