/*
 * Sets up the level's sky, lighting and reflections once in Start, and shows root objects named
 * "path" only when the player owns the EndlevelGPS upgrade.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using pelderen;

public class RandomSkyboxSelector : MonoBehaviour
{
    public SkyboxSetting[] skyboxes;
    public ReflectionProbe allPurposeReflectionProbe;

    public int forceSelection = -1;

    void Start()
    {
        Sorteie();
        GeneralSetup();
    }

    void GeneralSetup()
    {
        Scene sc = SceneManager.GetActiveScene();
        GameObject[] roots = sc.GetRootGameObjects();
        foreach (GameObject gg in roots)
        {
            // The name check ignores case and covers only root objects of the active scene.
            if (gg.name.ToLower() == "path")
            {
                gg.SetActive(PlayerDataHelper.instance.HasGeneralUpgrade(HeroUpgradeGeneral.HeroUpgradeType.EndlevelGPS));
                Debug.Log("setting path as " + gg.activeSelf);
            }
        }
    }

    /// <summary>
    /// The skybox index comes from the current chapter, or from forceSelection when that is zero or
    /// more, and is clamped to the last entry. For example, chapter 5 with 3 skyboxes gives index
    /// 2. In endless games the index is instead chosen by pelderen.Utils.Random.
    /// </summary>
    public void Sorteie()
    {
        int r = MMC.GetCurrentChapterIndex();
        if (forceSelection >= 0)
        {
            r = forceSelection;
        }


        if (r >= skyboxes.Length)
        {
            r = skyboxes.Length - 1;
        }

        if (MadMulletCopTM.IsEndlessGame())
        {
            r = pelderen.Utils.Random(0, skyboxes.Length);
        }

        Debug.Log("Build SEct: " + MMC.instance.GetBuildSection() + " R: " + r + " tut " + MMC.instance.IsLevelTutorial() + " bss: " + MMC.IsOnBossLevel());

        bool nolight = MMC.instance.IsLevelTutorial() || MMC.IsOnBossLevel();
        // All chapter lights are switched off first, so at most the one whose index matches the
        // build section is switched back on in the next loop.
        for (int i = 0; i < chapterLights.Length; i++)
        {
            if (chapterLights[i])
            {
                chapterLights[i].SetActive(false);
            }
        }

        for (int i = 0; i < chapterLights.Length; i++)
        {
            // && binds tighter than ||, so this is true when the lights are not limited to endless
            // games, or when they are and this is an endless game.
            bool onlyEndless = setLightsOnEndlessOnly && MadMulletCopTM.IsEndlessGame() || setLightsOnEndlessOnly == false;
            bool isCurrChapter = i == MMC.instance.GetBuildSection();

            if (chapterLights[i] && nolight == false && onlyEndless && isCurrChapter)
            {
                chapterLights[i].SetActive(true);
            }
            
        }
        
        MMC.instance.FlagFlashlightNeeded(MMC.instance.GetBuildSection() == 6);


        // Boss levels keep their current skybox and fog and only refresh the general reflection
        // probe.
        if (MMC.IsOnBossLevel())
        {
            allPurposeReflectionProbe.RenderProbe();
            Debug.Log("Skybox: Select (just render probe beacause its boss level");
            return;
        }
        RenderSettings.skybox = skyboxes[r].skybox;
        RenderSettings.ambientIntensity = 3f;
        Debug.Log("Skybox: Select " + r + ": " + skyboxes[r].skybox);

        // Fog is only switched on here, never off, so a skybox without fog leaves the previous fog
        // settings as they were.
        if(skyboxes[r].usesFog)
        {
            RenderSettings.fog = skyboxes[r].usesFog;
            RenderSettings.fogColor = skyboxes[r].fogColor;
        }

        // The environment lighting is updated after the skybox changes and before the probe
        // renders, so both pick up the new sky.
        DynamicGI.UpdateEnvironment();
        if (skyboxes[r].refprob)
        {
            skyboxes[r].refprob.RenderProbe();
        }
        else
            allPurposeReflectionProbe.RenderProbe();
    }

    public bool setLightsOnEndlessOnly = true;

    public GameObject[] chapterLights;
}


[System.Serializable]
public class SkyboxSetting
{
    public Material skybox;
    public ReflectionProbe refprob;
    public bool usesFog;
    public Color fogColor = Color.black;
}
