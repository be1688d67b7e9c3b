/*
 * Window that stores the player's tutorial yes/no choice in game data. The menu version then
 * starts new game data and loads the opening scene, while the in-game version only closes itself.
 */
using UnityEngine;

public class TutorialPopup : BaseWindowUI
{
    public string openingSceneName = "OPENING";
    public bool ingameVersion = false;
    public void SetTutorialChoice(bool tutorialYes)
    {
        GameDataHelper.i.tutorialEnabled = tutorialYes;
        if (!ingameVersion)
        {
            EnterOpeningScene();
        }
        else
        {
            this.gameObject.SetActive(false);
        }
    }
    public void EnterOpeningScene()
    {
        // New game data is set up before the opening scene load is requested.
        MadMulletCopTM.instance.InitNewGameData(3);
        MadMulletCopTM.instance.ProceedToLoadOpeningSceneAfterSelectingGame();
        Debug.Log("ATENCAO - Carregando novo jogo diretamente pelo TutorialPopup. Isso nao deveria ocorrer pq nao se escolheu saveslot!");
        this.gameObject.SetActive(false);
    }
}
