/*
 * Menu option that steps the current shoe index forward or back through GameDataHelper and shows
 * only the crosshair object at the new index.
 */
using UnityEngine;
using UnityEngine.UI;

public class SneakersMenuHandler : OptBtBase
{   
    public Image crosshairIcon;
    public Text crosshairName;

    public GameObject[] hcCrosshairs;

    public override void ClickNext()
    {
        ClickNext(true);
    }

    public override void ClickPrev()
    {
        ClickNext(false);
    }

    public void ClickNext(bool next)
    {
        int v = GameDataHelper.CurrentShoeIndex();
        int pm = GameDataHelper.ShoeMaxIndex();
        // Only this call changes the selection; the two reads above feed just the log line.
        v = GameDataHelper.CurrentNextIndex(next? 1: -1);
        Debug.Log("changing sneaker index to " + v + " (len"+pm+")");
        RefreshDisplay();
    }



    private void RefreshDisplay()
    {
        int currI = GameDataHelper.CurrentShoeIndex();
        int i = 0;
        for (i = 0; i < hcCrosshairs.Length; i++)
        {
            // One entry is active when the index falls within the array; otherwise all are hidden.
            hcCrosshairs[i].SetActive(i == currI);
        }
    }

    private void OnEnable()
    {
        RefreshDisplay();
    }
}
