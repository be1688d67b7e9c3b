/*
 * Fills one leaderboard row with rank, name, score and avatar, then shows it and tints its
 * backgrounds, highlighting the local player's row.
 */
using UnityEngine;
using UnityEngine.UI;

public class LeaderboardsRow : MonoBehaviour
{
    public Text textPositionNum;

    public Text textPlayerName;

    public Text textFloor;

    public Text textTime;

    public Image imagePlayerPic;

    public Image[] bgs;

    public RawImage rawimage;
    /// <summary>
    /// The first call that reaches the tint step records bgs[0]'s colour as the default, so a row
    /// reused for another player can drop an earlier highlight.
    /// </summary>
    Color defaultBgColor;
    bool bgColorUncaptured = true;
    internal void GetData(string username, Texture2D myTexture2D, string m_nScore, int m_nGlobalRank, bool isMainPlayer = false)
    {
        textPositionNum.text = "" + m_nGlobalRank;
        textPlayerName.text = "" + username;
        textTime.text = m_nScore;
        // Without a texture the previous avatar stays in place.
        if (myTexture2D)
        {
            imagePlayerPic.sprite = Sprite.Create(myTexture2D, new Rect(0, 0, myTexture2D.width, myTexture2D.height), new Vector2(0.5f, 0.5f), 100);
            rawimage.texture = myTexture2D;
        }
        gameObject.SetActive(true);
        // Tinting happens only when the first background slot is set; every non-null slot then
        // gets the same colour.
        if (bgs.Length > 0 && bgs[0])
        {
            if (bgColorUncaptured)
            {
                defaultBgColor = bgs[0].color;
                bgColorUncaptured = false;
            }
            Color c = defaultBgColor;
            if (isMainPlayer)
            {
                // An even mix of yellow and white, giving a pale yellow.
                c = Color.yellow * .5f + Color.white * .5f;
            }
            foreach (var item in bgs)
            {
                if (item)
                {
                    item.color = c;
                }
            }
        }
    }
}
