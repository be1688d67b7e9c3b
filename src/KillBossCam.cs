/*
 * Screen shown after a boss kill: on enable it fills the remaining-count text and activates only
 * the chapter object matching the current chapter, clamping indices past the end to the last one,
 * while a negative index activates none.
 */
using UnityEngine;
using UnityEngine.UI;

public class KillBossCam : MonoBehaviour
{
    public Text billionariesRemaining;
    public int startMaxRobis = 3273;
    public GameObject[] chapters;

    private void OnEnable()
    {
        billionariesRemaining.text = StringMap.getText("ROBIS_REMAINING").Replace("[NUM]", GetRobisLeft());
        var chap = MMC.GetCurrentChapterIndex();
        if (chap >= chapters.Length)
        {
            chap = chapters.Length - 1;
        }
        Debug.Log("chapter boss kill cam: " + chap);
        for (int i = 0; i < chapters.Length; i++)
		{
			if (chapters[i])
			{
                chapters[i].SetActive(chap == i);
            }
		}
    }

    /// <summary>
    /// Subtracts one for each threshold the chapter index has reached: 0, 1, 4, 5, 6 and 7. E.g.
    /// chapter 4 with the default start of 3273 gives 3270; a negative index subtracts nothing.
    /// </summary>
    private string GetRobisLeft()
	{
        int robisLeft = startMaxRobis;
        var currentChapter = MMC.GetCurrentChapterIndex();
        if (currentChapter >= 0)
        {
            robisLeft--;
        }
        if (currentChapter >= 1)
        {
            robisLeft--;
        }
        if (currentChapter >= 4)
        {
            robisLeft--;
        }
        if (currentChapter >= 5)
        {
            robisLeft--;
        }
        if (currentChapter >= 6)
        {
            robisLeft--;
        }
        if (currentChapter >= 7)
        {
            robisLeft--;
        }
        
        return robisLeft + "";
    }

    public void CloseScreen()
    {
        gameObject.SetActive(false);
    }
}
