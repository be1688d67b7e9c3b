/*
 * Sets an Image's sprite to a chapter's box art, using the current chapter unless chapterIndex is
 * zero or more. If IconMap is not ready on enable, the refresh is put off and retried each frame
 * in Update until it is ready.
 */
using UnityEngine;
using UnityEngine.UI;

public class VHSBox : MonoBehaviour
{
    public Image image;
    int chapterIndex = -1;

    bool refreshRequested = false;

    private void OnEnable()
    {
        if (IconMap.instance == null)
        {
            refreshRequested = true;
            return;
        }
        Refresh();
    }

    void Refresh()
    {
        refreshRequested = false;
        // Falls back to the Image on the same object when none is assigned.
        if (!image)
        {
            image = GetComponent<Image>();
        }
        int chapterId = chapterIndex;
        if (chapterId < 0)
        {
            chapterId = MMC.GetCurrentChapterIndex();
        }
        image.sprite = IconMap.GetChapterBoxArt(chapterId);
    }

    private void Update()
    {
        if (refreshRequested && IconMap.instance != null)
        {
            Refresh();
        }
    }
}
