/*
 * Holds one kill type's score entry: the amount it grants, its message text IDs, a kill tally, and
 * a lock that blocks granting.
 */
using UnityEngine;

[System.Serializable]
public class ScoreData
{
    public ScoreSystem.ScoreType scoreType;
    public bool tempLock;
    public int index;
    public int stats;

    internal void CountForStat()
    {
        stats++;
    }

    public float scoreGranted = 2;
    public string titleText = "Bonus";
    public string titleText2 = "";

    internal string GetTextID()
    {
        // Starting from index 0, index becomes 1, is reset to 0, and titleText2 is returned.
        if (titleText2 != "")
        {
            index++;
            if (index >= 1)
            {
                index = 0;
                return titleText2;
            }
            else
            {
                return titleText;
            }
        }
        return titleText;
    }
}
