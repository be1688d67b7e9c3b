/*
 * When enabled, shows the permadeath objects or the non-permadeath objects depending on the
 * current game difficulty, and forwards retry and high-score calls to an EndlessResultsScreen.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using pelderen;

public class RetryPanel : MonoBehaviour
{
    public GameObject[] permadeath;
    public GameObject[] nonPermadeath;
    private void OnEnable()
    {
        foreach(GameObject g in permadeath)
        {
            g.SetActive(MadMulletCopTM.instance.gameDifficulty == MadMulletCopTM.GameDifficulty.Permadeath);
        }
        foreach (GameObject g in nonPermadeath)
        {
            g.SetActive(MadMulletCopTM.instance.gameDifficulty != MadMulletCopTM.GameDifficulty.Permadeath);
        }
    }

    public EndlessResultsScreen endlessResultsScreen;
    public void RetryButtonIsShowing()
    {
        // This forward is skipped when no results screen is assigned. RegisterHighScores below has
        // no such check.
        if (endlessResultsScreen)
        {
            endlessResultsScreen.RetryButtonIsShowing();
        }
    }
    public void RegisterHighScores()
    {
        endlessResultsScreen.RegisterHighScores();
    }
}
