/*
 * Asks the player to show the new chapter's upgrades each time this object is enabled.
 */
using UnityEngine;

public class CS_ShowNewChapterUpgrades : MonoBehaviour
{
    private void OnEnable()
    {
        MainPlayer.instance.ShowNewChapterUpgrades();
    }
}
