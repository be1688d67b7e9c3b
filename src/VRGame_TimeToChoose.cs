/*
 * Choice screen for the remaining VR challenges. On enable it shows only the options whose index
 * is still in VR_3Game.remainingChallenges, and it keeps the player unplayable each frame while
 * open. On a click it passes the option's index to VR_3Game and closes.
 */
using UnityEngine;

public class VRGame_TimeToChoose : MonoBehaviour
{
    public GameObject[] cognitiveOptions;

    private void Update()
    {
        MadMulletCopTM.FlagPlayerIsPlayable(false);
    }

    private void OnEnable()
    {
        for (int i = 0; i < cognitiveOptions.Length; i++)
        {
            cognitiveOptions[i].SetActive(VR_3Game.remainingChallenges.Contains(i));
        }
    }

    public void ClickedButton(GameObject buttonClicked)
    {
        // A button that matches no option falls back to option 0.
        int optionValue = 0;
        for (int i = 0; i < cognitiveOptions.Length; i++)
        {
            if (cognitiveOptions[i] == buttonClicked)
            {
                optionValue = i;
            }
        }
        VR_3Game.OptionWasMade(optionValue);
        this.gameObject.SetActive(false);
        MadMulletCopTM.FlagPlayerIsPlayable(true);
    }
}
