/*
 * Deactivates its game object when it is enabled during a chapter listed in chaptersToDisable, and
 * logs either outcome.
 */
using UnityEngine;

public class HelperDisableOnChapter : MonoBehaviour
{
    public int[] chaptersToDisable;

    void OnEnable()
    {
        // Adding 1 lets the list hold chapter numbers counted from 1, so index 0 matches an entry
        // of 1.
        int currentChapter = MMC.GetCurrentChapterIndex()+1;
        foreach (var item in chaptersToDisable)
        {
            if (item == currentChapter)
            {
                Debug.Log("disable this object " + this + " because current chapter is " + currentChapter);
                gameObject.SetActive(false);
                return;
            }
        }
        Debug.Log("NOT disable this object " + this + " because current chapter is " + currentChapter);
    }
}
