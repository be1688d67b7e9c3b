/*
 * Chooses which end screen object to show from the stored difficulty. It shows the shoes matching
 * SuperEasy, Challenge or Hard when the game has been cleared on that difficulty, and noMoreShoes
 * otherwise.
 */
using UnityEngine;

public class WinInLifeDecisions : MonoBehaviour
{
    public GameObject boomerShoes, challengeShoes,hardShoes, noMoreShoes;
    public void ShowWindowAfterSneakers()
    {
        int gameDiff = pan.PlayerPrefs.GetInt("GEDDIFF", -1);

        // A missing value reads as -1 and is treated as Normal. Normal has no shoes of its own, so
        // it always ends on noMoreShoes.
        if (gameDiff < 0)
        {
            gameDiff = (int)MadMulletCopTM.GameDifficulty.Normal;
        }
        MadMulletCopTM.GameDifficulty gd = (MadMulletCopTM.GameDifficulty)gameDiff;
        Debug.Log("end of endless endver. Registered difficulty: " + gd);

        if (gd == MadMulletCopTM.GameDifficulty.SuperEasy && ClearedOn(MadMulletCopTM.GameDifficulty.SuperEasy) )
        {
            boomerShoes.SetActive(true);
            return;
        }

        if (gd == MadMulletCopTM.GameDifficulty.Challenge && ClearedOn(MadMulletCopTM.GameDifficulty.Challenge))
        {
            challengeShoes.SetActive(true);
            return;
        }
        if (gd == MadMulletCopTM.GameDifficulty.Hard && ClearedOn(MadMulletCopTM.GameDifficulty.Hard))
        {
            hardShoes.SetActive(true);
            return;
        }



        noMoreShoes.SetActive(true);
    }

    bool ClearedOn(MadMulletCopTM.GameDifficulty diff)
    {
        return MMC.instance.GameClearedOn(diff);
    }
}
