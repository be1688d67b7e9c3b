/*
 * Labels a group of chapter buttons for one difficulty and, when one is chosen, asks the
 * leaderboard window to switch to that chapter's board. A button's index in buttons picks both its
 * label and its leaderboard from ScreenStats.clearedNeeded, so the two arrays must line up
 * position by position. The OhMyGoshi difficulty skips both labelling and board switching.
 */
using static MadMulletCopTM;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class LeaderboardButtonGroup : MonoBehaviour
{
    public GameObject[] buttons;

    public GameDifficulty difficulty;

    public LeaderboardsWindowV2 leaderboards;

    /// <summary>
    /// Does nothing on an empty array or a null first slot; otherwise selects that button and, for
    /// chapter groups, switches the board as if it had been clicked.
    /// </summary>
    internal void SelectFirstButton()
    {
        if(buttons.Length > 0 && buttons[0] != null)
        {
            PlayerInput.SelectButton(buttons[0]);
            if(IsChapterable())
            {
                OnChapterButtonClick(buttons[0]);
            }
        }
    }

    private bool IsChapterable()
    {
        return difficulty != GameDifficulty.OhMyGoshi;
    }

    private void OnEnable()
    {
        if(IsChapterable())
        {
            for(int i =0; i< ScreenStats.clearedNeeded.Length; i++)
            {
                if (i < buttons.Length)
                {
                    Text text = buttons[i].GetComponentInChildren<Text>();
                    if(text)
                    {
                        // Example: if clearedNeeded[i] is 2, the key looked up is
                        // ID_CHAPTER_TITLE_3.
                        text.text = StringMap.getText("ID_CHAPTER_TITLE_" + (ScreenStats.clearedNeeded[i] + 1).ToString());
                    }
                }
            }
        }
    }

    /// <summary>
    /// Linear search: if the same object sits in two slots the last index wins, and an object not
    /// in the array leaves index -1, so nothing changes.
    /// </summary>
    public void OnChapterButtonClick(GameObject clicked)
    {
        int index = -1;
        for (int i = 0; i < buttons.Length; i++)
        {
            if (buttons[i] == clicked)
            {
                index = i;
            }
        }
        if(index >= 0)
        {
            leaderboards.SelectMode(ScreenStats.GetChapterLeaderboardsName(ScreenStats.clearedNeeded[index], difficulty));
        }
    }
}
