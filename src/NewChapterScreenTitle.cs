/*
 * Fills the chapter heading labels with localized text one frame after the object is enabled.
 * Update acts once per enable: it shows the epilogue text if ShowEpilogueTitle was called,
 * otherwise the current chapter's title, and then clears both flags.
 */
using UnityEngine;
using UnityEngine.UI;

public class NewChapterScreenTitle : MonoBehaviour {

    public Text[] chapterTitle;
    public Text[] chapterTitleName;

    bool update = false;
    bool updateEpilogue = false;

    private void OnEnable()
    {
        update = true;
    }

    void Update()
    {
        if (update)
        {
            if (updateEpilogue)
            {
                ShowEpilogue();
            }
            else
            {
                ShowChapterTitle();
            }
            updateEpilogue = false;
            update = false;
        }
    }

    void ShowChapterTitle()
    {
        Debug.Log("ChapterTitleScreen OnEnable");
		// Title keys start at 1, so chapter index 0 reads ID_CHAPTER_TITLE_1.
		int index = MMC.GetCurrentChapterIndex() + 1;
		string title = StringMap.getText("ID_CHAPTER_TITLE_" + index);

		string main = StringMap.getText("ID_CHAPTER_MAIN");
        // [NUM] is filled from MMC.GetChapterNumberForScreen, which can differ from the key index.
        main = main.Replace("[NUM]", MMC.GetChapterNumberForScreen() + "");

		foreach (Text t in chapterTitle)
		{
            StringMap.ApplyText(t, main);
        }
		foreach (Text t in chapterTitleName)
		{
            StringMap.ApplyText(t, title);
        }
    }
    void ShowEpilogue()
    {
        Debug.Log("ChapterTitleScreen ShowEpilogueTitle");
        string title = StringMap.getText("ID_EPILOGUE");

        string main = StringMap.getText("ID_CHAPTER_SPECIAL");

        foreach (Text t in chapterTitle)
        {
            StringMap.ApplyText(t, main);
        }
        foreach (Text t in chapterTitleName)
        {
            StringMap.ApplyText(t, title);
        }

    }

    /// <summary>
    /// This only sets a flag. If it comes after the pending update has run, the epilogue shows on
    /// the next enable instead.
    /// </summary>
    public void ShowEpilogueTitle()
    {
        updateEpilogue = true;
    }
}
