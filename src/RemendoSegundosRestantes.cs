/*
 * In Start, and only outside endless games, forces the "MC_TUTC10s_1" message with the current
 * chapter index into the most recent ChatSystem.
 */
using UnityEngine;
using pelderen;

public class RemendoSegundosRestantes : MonoBehaviour
{
    public bool is15SecondGameChange = true;
    public ChatSystem chatSystemToOverride;
    private void Start()
    {
        if(MadMulletCopTM.IsEndlessGame())
        {
            return;
        }
        // Skips the message when decrease1SecondOn15SecondsMode is off, or when
        // is15SecondGameChange is set and this is a 10-seconds game. The message is shown only
        // when the decrease flag is on and one of those two conditions is false.
        if (is15SecondGameChange && MadMulletCopTM.instance.Is10SecondsGame() || GameDataHelper.i.decrease1SecondOn15SecondsMode == false)
        {
            return;
        }
        ChatSystem.lastOne.ForceChatMessage("MC_TUTC10s_1", MMC.GetCurrentChapterIndex());
    }
}
