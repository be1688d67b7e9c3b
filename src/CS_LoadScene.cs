/*
 * When enabled, it optionally flags a pure load on the player and starts loading the level picked
 * by levelType. It then deactivates itself and, if alsoClearFade is set, resets the HUD fade.
 */
using UnityEngine;

public class CS_LoadScene : MonoBehaviour
{
    public MMC.LevelType levelType;

    public bool alsoClearFade;
    public bool setPureloadFlag;

    private void OnEnable()
    {
        Debug.Log("xxxxxxxxxxx load scene order. Current chapter: " + MMC.GetCurrentChapterIndex());
        if (setPureloadFlag)
        {
            MainPlayer.instance.SetPureLoadingFlag();
        }    
        // Only tutorial takes its own path; boss and every other type call LoadBossLevel.
        if (levelType == MMC.LevelType.boss){
            MMC.instance.LoadBossLevel();
        }
        else if (levelType == MMC.LevelType.tutorial)
        {
            MMC.SetTutorialLevelNext();
            MMC.LoadTutorialLevel();
        }
        else
        {
            MMC.instance.LoadBossLevel();
        }
        gameObject.SetActive(false);
        if (alsoClearFade)
        {
            InGameHud.instance.fadeControl.ResetFade();
        }
    }
}
