/*
 * Start-button label that shows the plus object only once the player has cleared the game; the
 * text itself passes through unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class TranslateTextStartButton : TranslateText {

    public GameObject plus;
    public override void ApplyText(string textToApply) {
        string plussign = "";
        plus.gameObject.SetActive(MadMulletCopTM.PlayerClearedGame());

        base.ApplyText(plussign + textToApply);
    }
}
