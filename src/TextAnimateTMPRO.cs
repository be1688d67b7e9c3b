/*
 * Same letter-by-letter reveal as TextAnimate, but for a TextMeshProUGUI. When a
 * GameInstructionText sits on the same object, its full text replaces textToShow at boot.
 */
using UnityEngine;


using TMPro;

public class TextAnimateTMPRO : TextAnimate {

	private TextMeshProUGUI textpro;
    private GameInstructionText git;

    public override void Boot()
    {
        if (skipBoot)
        {
            return;
        }

        textpro = GetComponent<TextMeshProUGUI>();
        git = GetComponent<GameInstructionText>();

        if (textToShow == "")
        {
            textToShow = textpro.text;
        }

        if (git)
        {
            textToShow = git.GetFullText();
        }

        skipBoot = true;
    }

    public override void RefreshText () {
		if (localizationKey != "") {
			textToShow = StringMap.getText (localizationKey);
		}
		textpro.text = textToShow.Substring (0, letterIndex);
	}

    public override void FillDataAtOnce()
    {
        Boot();
        useDeltaTime = false;
        letterIndex = 0;
        timer = 0;
        // Unlike the base version, writes the GameInstructionText's full text straight into the
        // field at once instead of leaving the reveal to Update.
        textpro.text = git.GetFullText();
        skipEnable = true;
    }
}
