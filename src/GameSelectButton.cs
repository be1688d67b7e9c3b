/*
 * Draws one save-slot button. FillData sets a white save label and a chapter caption, or, for a
 * negative chapter, a new-game caption with no icon or delete button. Update redraws the label
 * every frame, with the caption's colour cycling through arrColor.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameSelectButton : MonoBehaviour
{
    string text1 = "";
    string text2 = "";
    public Text episodeText;
    public Text saveTitle;
    public Image episodeIcon;
    public GameObject deleteButton;

    ColorHueRandom chr;
    private Color currcolor = Color.white;
    private float currTime = 0f;
    private float timeLerp = 0.3f;
    private Color targetColor;

    public Color[] arrColor;
    private int colorIndex = 0;

    public void FillData(int chapterIndex, int buttonIndex)
    {
        chr = episodeText.GetComponent<ColorHueRandom>();
        var iconImage = episodeIcon;
        string gameRank = "";

        if (saveTitle)
        {
            saveTitle.gameObject.SetActive(false);
        }
        // A negative chapter means an empty slot; buttonIndex is not used in this case.
        if (chapterIndex < 0)
        {
            iconImage.gameObject.SetActive(false);
            deleteButton.SetActive(false);
            text1 = "";
            text2 = StringMap.getText("FILESCRN_NEWGAME");
            return;
        }

        if (chr)
        {
            chr.enabled = true;
        }

        deleteButton.SetActive(true);
        iconImage.gameObject.SetActive(true);

        int roundStaticSize = Mathf.RoundToInt(episodeText.fontSize * 1f);
        // Title keys are 1-based, so chapterIndex 0 reads ID_CHAPTER_TITLE_1; [NUM] in the save
        // label likewise shows buttonIndex + 1.
        string titleChapter = StringMap.getText("ID_CHAPTER_TITLE_" + (chapterIndex + 1).ToString());
        titleChapter = titleChapter.ToLower();

        string textStep1 = gameRank + "CHAPTER " + MMC.GetChapterNumberForScreen(chapterIndex).ToString() + "\n<size=" + roundStaticSize.ToString() + ">" + titleChapter + "</size>";

        text2 = textStep1;
        text1 = StringMap.getText("FILESCRN_SAVE");
        text1 = text1.Replace("[NUM]", (buttonIndex + 1).ToString());

        int iconIndex = chapterIndex;
        if (iconIndex < 0)
        {
            iconIndex = MMC.GetCurrentChapterIndex();
        }

        iconImage.sprite = IconMap.GetChapterBoxArt(iconIndex);
    }

    internal void AllowClicking(bool v)
    {
        GetComponent<Button>().interactable = v;
    }

    /// <summary>
    /// Every timeLerp seconds (0.3) the next arrColor entry becomes the target. Between switches
    /// the colour closes Time.deltaTime / currTime of the remaining gap, for example 1/3 when 0.1 s
    /// of 0.3 s is left, so it ends up near the target as the time runs out. arrColor must not be
    /// empty.
    /// </summary>
    private void Update()
    {
        if (currTime <= Time.deltaTime)
        {
            targetColor = arrColor[colorIndex];
            currTime = timeLerp;
            colorIndex++;

            if (colorIndex >= arrColor.Length)
            {
                colorIndex = 0;
            }
        }
        else
        {
            currcolor = Color.Lerp(currcolor, targetColor, Time.deltaTime / currTime);
            currTime -= Time.deltaTime;
        }

        episodeText.text = "<color=white>" + text1 + "</color> <color=#" + ColorUtility.ToHtmlStringRGBA(currcolor) + ">" + text2 + "</color>";
        StringMap.instance.FixMyFont(episodeText);
    }
}
