using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class CrosshairMenuHandler : OptBtBase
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
        int calc = 1;

        if (!next)
            calc = -1;

        int choice = CrosshairManager.GetCurrentChoiceIndex();
        int len = CrosshairManager.GetMaxPossibleChoices();

        choice += calc;

        if(choice >= len)
        {
            choice = 0;
        }
        else if(choice < 0)
        {
            choice = len - 1;
        }

        Debug.Log("changing crosshair index to " + choice + " (len" + len + ")");

        CrosshairManager.SetChoiceIndex(choice);

        RefreshDisplay();
    }

    private void RefreshDisplay()
    {
        int cre = CrosshairManager.GetCurrentChoiceIndex();

        

        foreach (var item in hcCrosshairs)
        {
            item.SetActive(false);
        }

        if (cre == 0)
        {
            StringMap.instance.FixMyFont(crosshairName);
            crosshairName.text = StringMap.getText("OPTIONS_AIM_DEFAULT");

            crosshairIcon.enabled = false;
        }
        else
        {
            crosshairIcon.enabled = false;
            crosshairName.text = "";

            bool hardcoded = false;
            Sprite cross = CrosshairManager.GetCrosshairIcon(cre - 1);
            foreach (var item in hcCrosshairs)
            {
                if (cross.name.ToLower() == item.name.ToLower())
                {
                    item.SetActive(true);
                    hardcoded = true;
                }
            }

            if (!hardcoded)
            {
                crosshairIcon.enabled = true;
                crosshairIcon.sprite = cross;
            }
            
        }
    }

    private void OnEnable()
    {
        RefreshDisplay();
    }
}
