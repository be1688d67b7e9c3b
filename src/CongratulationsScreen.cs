using UnityEngine;
using TMPro;

public class CongratulationsScreen : MonoBehaviour
{
    public TextMeshProUGUI stageTimeText;

    private void OnEnable()
    {

        int domin = Mathf.RoundToInt(stageTimeText.fontSize*0.5f);
        float cre = MainPlayer.GetStageTime();
        Debug.Log("playtime: " + cre);


        stageTimeText.text = HudPhone.FormatTimeFull(cre) + "<size=" + domin + ">sec</size>";
    }
}
