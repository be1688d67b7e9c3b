/*
 * Tracks the chapter, floor and level type of a floor-by-floor run and turns that state into the
 * path of the next scene to load. One MMC instance, set in Awake, holds all of this state, and the
 * static members forward to it, so they need that instance to exist. Floors start at a chapter's
 * startingFloorIndex times floorsBeforeBoss and climb one at a time. Once the chapter's floor span
 * is reached, the chapter's last level is used, and a save-data flag can force the intro level
 * first. Scene loads run as coroutines that drive a progress bar, and each load reclassifies the
 * level type from the scene path, which can also change the current chapter.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using pan;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using pelderen;

/// <summary>
/// Wraps one scene reference; the "name" it returns is the scene path, which is what the
/// SceneManager calls and the path comparisons in MMC use.
/// </summary>
[Serializable]
public class MMCData
{
    private GameObject levelObject;
    [SerializeField]
    public SceneReference scene;
    /// <summary>
    /// Starts an asynchronous unload by path and does nothing when no scene is assigned.
    /// </summary>
    internal void UnloadLevel()
    {
        Debug.Log("Unload Scene Request. Current Scene: " + scene);
        if (scene != null)
        {
            SceneManager.UnloadSceneAsync(scene.ScenePath);
        }
    }

    internal string GetSceneName()
    {
        return scene.ScenePath;
    }
}

/// <summary>
/// Describes one chapter: an intro level, a pool of regular levels, a last level, and the numbers
/// MMC uses to place the chapter on the floor scale and in the build.
/// </summary>
[Serializable]
public class ChapterData
{
    public MMCData introLevel;
    public MMCData lastLevel;
    public MMCData[] levels;
    /// <summary>
    /// Multiplied by MMC.floorsBeforeBoss to give the chapter's starting floor; with 2 and 10 the
    /// chapter starts after floor 20.
    /// </summary>
    public int startingFloorIndex;
    public bool usesPhoneLight;
    public bool retryToTutorialLevel;
    /// <summary>
    /// Returned by MMC.GetBuildSection; several MMC checks compare it to 7, and the screen shows it
    /// plus one.
    /// </summary>
    public int buildIndex = 1;
    public string id = "ID_";
    /// <summary>
    /// In story mode, an empty pool makes MMC treat every floor as the last one, and
    /// GetCurrentLevelsList then falls back to another chapter's pool.
    /// </summary>
    internal bool DoNotHaveLevels()
    {
        return levels.Length == 0;
    }
}

public class MMC : MonoBehaviour
{
    /// <summary>
    /// Set by the first MMC to wake; every static member here reads it.
    /// </summary>
    public static MMC instance;

    public enum LevelType
    {
        tutorial,
        standard,
        boss
    }

    /// <summary>
    /// Indices into the current level pool that have not been picked yet; each pick removes one, so
    /// the pool is gone through without repeats before it refills.
    /// </summary>
    public List<int> levelsToSort = new List<int>();
    public ChapterData[] chapters;
    public ChapterData[] chaptersEndless;
    /// <summary>
    /// Overwritten by ResetFloorNumber in Awake before any use.
    /// </summary>
    private int floorNumber = 6666;
    private int floorsUntilBoss = 6666;
    public MMCData floor69;
    public MMCData[] gameLevels;
    public MMCData[] gameLevelsEasy;
    public MMCData[] gameLevelsDemo;
    /// <summary>
    /// Floors per chapter span; with 10 and a start of 20, floors 21 to 29 draw from the pool and
    /// floor 30 is the last level.
    /// </summary>
    public int floorsBeforeBoss = 10;
    public MMCData endlessIntroScene, endlessSniperScene, endlessIntroRetryScene, endlessIntroEndgameVerScene,endlessUltimateOutroScene;
    public MMCData ohmygoshIntroScene;
    public MMCData unboxingScene;
    private GameLevel currentLevel;
    /// <summary>
    /// Position in the pool used in fixed-stages mode; -1 after a reset, and wrapped back to 0 when
    /// it runs past the end of the pool.
    /// </summary>
    private int fixedLevelIndex;
    private int currentChapter;
    public int debugFloorStart = 1;
    public int debugChapterStart;
    /// <summary>
    /// Once true, ResetFloorNumber no longer applies the debug chapter and floor in editor or debug
    /// builds.
    /// </summary>
    private bool chapterExplicitySet;
    /// <summary>
    /// Handle of the blank scene loaded between levels; checked so that this scene is loaded only
    /// when it is not already valid and loaded.
    /// </summary>
    private Scene blank4LoadingScene;
    private bool isLoading;
    /// <summary>
    /// The pool the shuffle indices were built for; it is compared by reference, so a different
    /// array triggers a refill.
    /// </summary>
    private MMCData[] lastSortedList;
    private bool selectedLevelIsDark;
    /// <summary>
    /// Chapter index that SetFreefallChapter switches to.
    /// </summary>
    public int indexCapituloQuedaLivre = 9;
    public LevelsList demoLevelsLink;
    /// <summary>
    /// Set back to 0 when a chapter completes.
    /// </summary>
    public static int nextChapterExtra;

    private LevelType levelType = LevelType.standard;
    /// <summary>
    /// Path passed to the most recent instance-overload load; UnloadCurrentLevel unloads it if it
    /// is still loaded.
    /// </summary>
    private string lastSceneLoaded = "";
    private float currentValue;
    private float targetValue;
    private float progressAnimationMultiplier = 1f;
    /// <summary>
    /// Scene name of the blank scene used as an empty stage between loads.
    /// </summary>
    string bnam = "Blank4Loading";

    internal static void FlagThisAsCurrentLevel(GameLevel gameLevel)
    {
        instance.currentLevel = gameLevel;
    }

    /// <summary>
    /// In speedrun mode or a permadeath game, a request for chapter 3 becomes chapter 4; every
    /// other value is stored as given, with no range check.
    /// </summary>
    public static void SetCurrentChapterHC(int newChapt)
    {
        if(SpeedrunTimerSys.OnSpeedrunMode() || (MadMulletCopTM.instance && MadMulletCopTM.instance.IsPermadeathGame()))
        {
            if(newChapt == 3)
            {
                newChapt++;
            }
        }
        //forbiden level

        Debug.Log("<color=red>Set Chapter HC: "+ newChapt.ToString()+"</color>");
        instance.currentChapter = newChapt;
    }

    /// <summary>
    /// Records the current chapter as cleared before moving to the freefall chapter index, then
    /// saves so the save holds the new chapter.
    /// </summary>
    public static void SetFreefallChapter()
    {
        instance.FlagChapterCompletedOnDifficulty();
        SetCurrentChapterHC(instance.indexCapituloQuedaLivre);
        MadMulletCopTM.SaveCurrentGame();
    }


    /// <summary>
    /// Any chapter index from 10 upward counts as the credits screen.
    /// </summary>
    public static bool CurrentChapterIsCreditsScreen() {
        return GetCurrentChapterIndex() >= 10;
    }

    internal void FlagFlashlightNeeded(bool v)
    {
        instance.selectedLevelIsDark = v;
    }

    /// <summary>
    /// Endless runs use the flag set for each loaded level; story runs use the chapter setting.
    /// </summary>
    public static bool CurrentChapterUsesPhoneFlashlight()
    {
        if(MadMulletCopTM.IsEndlessGame())
        {
            return instance.selectedLevelIsDark;
        }
        return instance.GetCurrentChapterData().usesPhoneLight;
    }

    public static bool ShowCutsceneAfterInventoryDeletion() {
        return GetCurrentChapterIndex() < 8;
    }

    internal static int GetCurrentChapterIndex()
    {
        return instance.currentChapter;
    }

    /// <summary>
    /// A negative argument means the current chapter; with startingFloorIndex 3 and
    /// floorsBeforeBoss 10, the result is 30.
    /// </summary>
    public int GetStartingFloor(int chapterIndex = -1)
    {
        if(chapterIndex < 0)
        {
            chapterIndex = currentChapter;
        }
        return (ChaptersList()[chapterIndex].startingFloorIndex * floorsBeforeBoss);
    }

    /// <summary>
    /// The second check turns a negative current chapter into chapter 0.
    /// </summary>
    public int GetBuildSection(int chapterIndex = -1) {
        if(chapterIndex < 0) {
            chapterIndex = currentChapter;
        }
        if(chapterIndex < 0) {
            chapterIndex = 0;
        }
        return ChaptersList()[chapterIndex].buildIndex;
    }

    /// <summary>
    /// Unlike GetBuildSection, this does not clamp a negative current chapter.
    /// </summary>
    public static int GetChapterNumberForScreen(int numChap = -1)
    {
        if (numChap < 0) {
            numChap = instance.currentChapter;
        }
        return instance.ChaptersList()[numChap].buildIndex + 1;
    }

    /// <summary>
    /// One past the starting floor, which is the first playable floor: a start of 30 gives 31.
    /// </summary>
    public int GetFloorNumberForChapter(int index)
    {
        var startingFloor = GetStartingFloor(index);
        return 1 + startingFloor;
    }

    public void SetFloorNumber(int newFloor)
    {
        Debug.Log("<color=cyan>new floor number: " + newFloor + "</color>");
        floorNumber = newFloor;
    }

    /// <summary>
    /// Puts the floor on the chapter's first playable floor, with one extra floor in chapter 4 (a
    /// start of 40 gives 42). In the editor or a debug build, the debug chapter and floor replace
    /// these values unless chapterExplicitySet is already true. The fixed-stage index goes back to
    /// -1, so the next fixed pick starts at the first entry of the pool.
    /// </summary>
    public void ResetFloorNumber(bool isNewGame = false)
    {
        if (MadMulletCopTM.instance)
        {
            Debug.Log("Permadeth conditions: " + (MadMulletCopTM.instance.gameDifficulty == MadMulletCopTM.GameDifficulty.Permadeath));
        }


        floorNumber = 1 + GetStartingFloor();
        if (currentChapter == 4) {
            floorNumber++;
        }
        SetFloorNumber(floorNumber);

        if (!chapterExplicitySet && (Application.isEditor || Debug.isDebugBuild))
        {
            SetFloorNumber(debugFloorStart);
            SetCurrentChapterHC(debugChapterStart);
            chapterExplicitySet = true;
        }
        floorsUntilBoss = floorsBeforeBoss;
        fixedLevelIndex = -1;
        Debug.Log("FLoor reseted. Current reseted floor: "+floorNumber.ToString()+" chap: "+ currentChapter+" bef boss "+floorsBeforeBoss);
    }

    public void SetRetryFixedLevelsData() {
        floorNumber++;
    }

    /// <summary>
    /// Gathers the scene paths of every pooled level in both the story and endless chapters; intro
    /// and last levels are not in the list.
    /// </summary>
    public string[] GetAllScenesToCull() {
        List<SceneReference> allScenesReference = new List<SceneReference>();
        foreach(var chapterData in chapters) {
            foreach(var level in chapterData.levels) {
                allScenesReference.Add(level.scene);
            }
        }
        foreach(var chapterData in chaptersEndless) {
            foreach(var level in chapterData.levels) {
                allScenesReference.Add(level.scene);
            }
        }
        Debug.Log("num scenes to cull: " + allScenesReference.Count);
        string[] unamedSceneReferences = new string[allScenesReference.Count];
        for(int i = 0; i< allScenesReference.Count; i++)
        {
            unamedSceneReferences[i] = allScenesReference[i].ScenePath;
        }
        return unamedSceneReferences;
    }

    /// <summary>
    /// A second MMC disables itself and leaves the first one as instance; only the first runs
    /// ResetFloorNumber.
    /// </summary>
    private void Awake()
    {
        if (instance)
        {
            enabled = false;
        }
        else
        {
            instance = this;
            ResetFloorNumber();
            Debug.Log("MMC INSTANCE SET");
        }
    }
    
    private void Start()
    {
        CheckLevelType();
    }
    /// <summary>
    /// Classifies a scene path (the active scene's when the argument is empty) by matching it
    /// against each chapter's intro and last level, acting only on the first match. An intro match
    /// sets the chapter only while the current index is 0 or below, and a last-level match always
    /// sets it. With no match the type stays standard and the chapter is unchanged. Which chapter
    /// list is searched depends on endless mode.
    /// </summary>
    private void CheckLevelType(bool workOnPlayer = true, string snam = "")
    {
        string scenenam = snam;
        if(snam == "")
        {
            scenenam = SceneManager.GetActiveScene().path;
        }
        levelType = LevelType.standard;
        bool found = false;
        for(int i = 0; i < ChaptersList().Length; i++)
        {
            if (found) { continue; }
            var c = ChaptersList()[i];
            if (c.introLevel != null && c.introLevel.scene != null && c.introLevel.scene.ScenePath == scenenam)
            {
                levelType = LevelType.tutorial;
                if (GetCurrentChapterIndex() <= 0)
                {
                    SetCurrentChapterHC(i);
                }
                found = true;
            }
            else if (c.lastLevel != null && c.lastLevel.scene != null && c.lastLevel.scene.ScenePath == scenenam)
            {
                levelType = LevelType.boss;
                SetCurrentChapterHC(i);
                found = true;
            }
        }
        // Only tutorial and boss levels put the player into offline mode; standard levels leave
        // the player as it is.
        if (workOnPlayer && levelType!= LevelType.standard && MainPlayer.instance)
        {
            MainPlayer.instance.EnableOfflineMode(true);
        }
        Debug.Log("--Level type: "+ levelType.ToString()+"--");
    }

    public static bool IsOnBossLevel()
    {
        return instance.levelType == LevelType.boss;
    }

    /// <summary>
    /// Rechecks the active scene without touching the player, so it also updates levelType and
    /// possibly the chapter.
    /// </summary>
    public bool CheckIfItsBossLevel()
    {
        CheckLevelType(false);
        return levelType == LevelType.boss;
    }

    void Update()
    {

    }

    public static bool IsLoading()
    {
        return instance.isLoading;
    }

    /// <summary>
    /// Replaces every loaded scene with the blank scene when that scene is not loaded yet.
    /// LoadScene finishes on a later frame, so the isLoaded check keeps SetActiveScene from being
    /// called on a scene that is not loaded. The last scene loaded by the instance overload is then
    /// unloaded if it is still loaded.
    /// </summary>
    public static void UnloadCurrentLevel()
    {

        if (instance.currentLevel != null)
        {
            Destroy(instance.currentLevel.gameObject);
        }
        if (!(instance.blank4LoadingScene.IsValid() && instance.blank4LoadingScene.isLoaded))
        {
            SceneManager.LoadScene(instance.bnam, LoadSceneMode.Single);
            instance.blank4LoadingScene = SceneManager.GetSceneByName(instance.bnam);
        }
        if (instance.blank4LoadingScene.isLoaded)
        {
            SceneManager.SetActiveScene(instance.blank4LoadingScene);
        }
        if (instance.lastSceneLoaded != "") {
            Scene sceneToCull = SceneManager.GetSceneByPath(instance.lastSceneLoaded);
            if (sceneToCull.IsValid() && sceneToCull.isLoaded) {
                SceneManager.UnloadSceneAsync(instance.lastSceneLoaded);
            }
        }
    }

    /// <summary>
    /// Also advances the fixed-stage index, so fixed-stages mode moves to the next pool entry
    /// together with the floor.
    /// </summary>
    public static void JumpOneFloor()
    {
        Debug.Log("Jump one floor!");
        instance.floorNumber++;
        instance.fixedLevelIndex++;
        instance.SetFloorNumber(instance.floorNumber);
    }

    /// <summary>
    /// Passing false keeps the floor number, so the same floor gets a new scene choice.
    /// </summary>
    public static void LoadNextCurrentLevel(bool jumpFloorIndex = true)
    {
        if (jumpFloorIndex)
        {
            JumpOneFloor();
        }
        LoadLevel();
    }

    public static void LoadLevel()
    {
        instance.LoadSelectedLevel();
    }

    public static string GetSceneNameToLoad()
    {
        return instance.GetSceneNameToLoadBuddy();
    }

    /// <summary>
    /// Returns the endgame version instead of the normal intro when isEndgame is true.
    /// </summary>
    public static string GetEndlessIntroScene(bool isEndgame = false)
    {
        string sceneNameForEndlessIntro = instance.endlessIntroScene.GetSceneName();
        if (isEndgame)
        {
            sceneNameForEndlessIntro = instance.endlessIntroEndgameVerScene.GetSceneName();
        }
        return sceneNameForEndlessIntro;
    }

    public static string GetEndlessSniperScene() {
        string sceneNameForEndlessSniper = instance.endlessSniperScene.GetSceneName();
        return sceneNameForEndlessSniper;
    }

    /// <summary>
    /// Treats a negative chapter index as chapter 0.
    /// </summary>
    private ChapterData GetCurrentChapterData()
    {
        int chap = currentChapter;
        if(chap < 0)
        {
            chap = 0;
        }
        return ChaptersList()[chap];
    }

    /// <summary>
    /// With a start of 20 and 10 floors per span, floor 30 or higher is the last level. In story
    /// mode, a chapter with no pooled levels always counts as being on its last floor; endless mode
    /// never does.
    /// </summary>
    private bool CurrentFloorWillBeLast()
    {
        var startingFloor = GetStartingFloor();
        int floorIndexCurrentPlusStartingFloor = startingFloor + floorsBeforeBoss;
        return (floorNumber >= floorIndexCurrentPlusStartingFloor && !MadMulletCopTM.IsEndlessGame()) 
            || (!MadMulletCopTM.IsEndlessGame() && GetCurrentChapterData().DoNotHaveLevels());
    }

    /// <summary>
    /// Looks one floor ahead: with a start of 20 and 10 floors, this is true from floor 29 on.
    /// </summary>
    internal static bool IsBossLevelNext() {
        if(MadMulletCopTM.IsEndlessGame()) {
            return false;
        }
        var startingFloor = instance.GetStartingFloor();
        int floorIndexCurrentPlusStartingFloor = startingFloor + instance.floorsBeforeBoss;
        return (instance.floorNumber + 1) >= floorIndexCurrentPlusStartingFloor;
    }

    /// <summary>
    /// Picks the scene in a fixed order. The stored tutorial flag comes first and is cleared when
    /// used. Next comes the last level, once the floor has reached the end of the chapter.
    /// Otherwise an entry from the pool is used. The debug text on the streamer screen is rebuilt
    /// from scratch on each call.
    /// </summary>
    private string GetSceneNameToLoadBuddy()
    {
        string sceneName = "";
        Debug.Log("scene name request. Current floor number: "+floorNumber);
        StreamerScreen.instance.debugText.text = "nwcll ";
        if (TutorialLevelCondition())
        {
            StreamerScreen.instance.debugText.text += "tut";
            sceneName = GetCurrentChapterData().introLevel.GetSceneName();
            Debug.Log("mmc is tut level now, for chapter i: "+currentChapter+". scene to load: "+ sceneName);
            ResetTutorialLevelCondition();
        }
        else
        {
            if (CurrentFloorWillBeLast())
            {
                StreamerScreen.instance.debugText.text += "bss";
                sceneName = GetCurrentChapterData().lastLevel.GetSceneName();
            }
            else
            {
                StreamerScreen.instance.debugText.text += "nrm";
                MMCData[] currLevelList = GetCurrentLevelsList();
                // Fixed-stages mode walks the pool in order by fixedLevelIndex, wrapping to 0 when
                // the index runs past the end.
                if (SpeedrunTimerSys.OnFixedStagesMode())
                {
                    if (fixedLevelIndex < 0)
                    {
                        fixedLevelIndex = 0;
                    }else if(fixedLevelIndex >= currLevelList.Length)
                    {
                        fixedLevelIndex = 0;
                    }
                    sceneName = currLevelList[fixedLevelIndex].GetSceneName();
                }
                else
                {
                    // Refills the index bag when the pool has changed or every index has been
                    // used; with 3 levels the bag becomes 0, 1, 2.
                    if (lastSortedList != currLevelList || levelsToSort.Count <= 0)
                    {
                        lastSortedList = currLevelList;
                        levelsToSort.Clear();
                        for (int i = 0; i < currLevelList.Length; i++)
                        {
                            levelsToSort.Add(i);
                        }
                    }
                    // Takes a random slot and removes it: drawing slot 1 from 0, 1, 2 picks level
                    // 1 and leaves 0, 2.
                    var levelListRandom = Utils.Random(0, levelsToSort.Count);
                    var sorted = levelsToSort[levelListRandom];
                    levelsToSort.RemoveAt(levelListRandom);
                    StreamerScreen.instance.debugText.text += "s" + sorted + "l" + currLevelList.Length;
                    Debug.Log("selected level "+sorted+" that will be selected on a list of "+currLevelList.Length);
                    // When the drawn index falls outside the pool, this pauses the editor and
                    // picks a random pool index instead.
                    if (sorted >= currLevelList.Length)
                    {
                        StreamerScreen.instance.debugText.text += "error" + sorted + ">" + currLevelList.Length;
                        Debug.Log("ERROR null - sorted level number out of bounds " + sorted + " l: "+ currLevelList.Length);
                        Debug.Break();
                        sorted = Utils.Random(0, currLevelList.Length);
                    }
                    sceneName = currLevelList[sorted].GetSceneName();
                }
            }
        }

        // Builds only a short label for the debug text from the part of the path after its last
        // slash, lowercased and with common words shortened; the returned path is left unchanged.
        var stageName = sceneName;
        stageName = stageName.ToLower();
        var l = stageName.LastIndexOf("/");
        stageName = stageName.Substring(l, stageName.Length - l);
        var stageNameReduced = stageName.Replace("stage", "s");
            stageNameReduced = stageNameReduced.Replace("reverse", "r");
            stageNameReduced = stageNameReduced.Replace("unity", "");
            stageNameReduced = stageNameReduced.Replace("boss", "b");
            stageNameReduced = stageNameReduced.Replace("tutorial", "t");

        StreamerScreen.instance.debugText.text += "sc" + stageNameReduced;

        return sceneName;
    }

    public bool IsLevelTutorial()
    {
        return levelType == LevelType.tutorial;
    }

    /// <summary>
    /// Goes through the same selection as a normal load, so the tutorial level is used only if the
    /// stored flag is set.
    /// </summary>
    public static void LoadTutorialLevel()
    {
        string sceneName = "";
        sceneName = instance.GetSceneNameToLoadBuddy();
        instance.StartCoroutine(instance.LoadYourAsyncScene(sceneName));
    }

    internal void ReloadScene()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name, LoadSceneMode.Single);
    }

    /// <summary>
    /// The stored flag is ignored in endless games.
    /// </summary>
    private bool TutorialLevelCondition() {
        bool result = CurrentSaveData.GetInt("TUT_NEXT", 0) == 1;
        if (MadMulletCopTM.IsEndlessGame()) {
            return false;
        }
        return result;
    }

    public static void SetTutorialLevelNext()
    {
        Debug.Log("tut condition set");
        CurrentSaveData.AddInt("TUT_NEXT", 1);
    }

    private void ResetTutorialLevelCondition()
    {
        Debug.Log("tut condition reseted");
        CurrentSaveData.AddInt("TUT_NEXT", 0);
    }

    /// <summary>
    /// A call with one argument resolves to the private instance overload of LoadYourAsyncScene,
    /// because C# prefers the candidate that needs no default argument.
    /// </summary>
    private void LoadSelectedLevel()
    {
        string sceneName = "";

        sceneName = GetSceneNameToLoad();
        StartCoroutine(LoadYourAsyncScene(sceneName));


    }

    public string GetUltimateEndlessSceneName() {
        return endlessUltimateOutroScene.GetSceneName();
    }


    /// <summary>
    /// Loads the chapter's last level directly, without changing the floor number.
    /// </summary>
    public void LoadBossLevel()
    {
        string sceneName = "";
        sceneName = GetCurrentChapterData().lastLevel.GetSceneName();
        StartCoroutine(LoadYourAsyncScene(sceneName));
    }

    internal static void LoadUltimateEndlessOutro() {
        MainPlayer.FlagLevelRetry();
        string sceneName = instance.GetUltimateEndlessSceneName();
        instance.StartCoroutine(instance.LoadYourAsyncScene(sceneName));
    }

    private ChapterData[] ChaptersList()
    {
        if (MadMulletCopTM.IsEndlessGame()) {
            return chaptersEndless;
        }
        return chapters;
    }

    /// <summary>
    /// Demo builds take the pool from the demo list by chapter index, and story runs take it from
    /// the current chapter. Endless runs, and any missing or empty pool, pick a random chapter
    /// among those that have levels, so the returned array can differ between calls.
    /// </summary>
    private MMCData[] GetCurrentLevelsList()
    {
        bool useEasyList = instance.currentChapter == 0 && 
            (MadMulletCopTM.instance.gameDifficulty == MadMulletCopTM.GameDifficulty.Easy || 
            MadMulletCopTM.instance.gameDifficulty == MadMulletCopTM.GameDifficulty.Normal);
        useEasyList = false; 

        Debug.Log("Get Level List. Current Chapter: "+ instance.currentChapter+". use easy list: "+ useEasyList);
        MMCData[] listToUse = null;

        if (GameDataHelper.IsDemo()) {
            listToUse = demoLevelsLink.chapters[currentChapter].levels;
        } else if(!MadMulletCopTM.IsEndlessGame()) {
            listToUse = GetCurrentChapterData().levels;
        }

        if (MadMulletCopTM.IsEndlessGame() || listToUse == null || listToUse.Length == 0) {
            var validChapters = new List<ChapterData>();
            foreach(var chapter in ChaptersList()) {
                // Skips chapters without levels, so the random pick never lands on an empty pool.
                if(chapter == null || chapter.levels.Length == 0) {
                    continue;
                }
                validChapters.Add(chapter);
            }
            var rn = Utils.Random(0, validChapters.Count);
            listToUse = validChapters[rn].levels;
        }

        
        StreamerScreen.instance.debugText.text += instance.currentChapter;
        StreamerScreen.instance.debugText.text += (listToUse?.ToString() ?? "") != null ? "ok" : "np";
        return listToUse;
    }

    /// <summary>
    /// Negative values become 0, but ResetFloorNumber then recomputes the floor from the chapter
    /// start, so the floor argument does not survive: SetSomeData(2, 15) ends on the first floor of
    /// chapter 2. chapterExplicitySet is set only after that reset.
    /// </summary>
    internal static void SetSomeData(int chapter, int floor)
    {
        if (chapter >= 0)
        {
            SetCurrentChapterHC(chapter);
        }
        else
        {
            SetCurrentChapterHC(0);
        }

        if (floor >= 0)
        {
            instance.SetFloorNumber(floor);
        }
        else
        {
            instance.SetFloorNumber(0);
        }
        instance.ResetFloorNumber();
        Debug.Log("level data set. Chapter " + instance.currentChapter + " and floor " + instance.floorNumber+" tut condition: "+ (CurrentSaveData.GetInt("TUT_NEXT", 0) == 1));
        instance.chapterExplicitySet = true;
    }

    internal static bool IsOnBossBattle()
    {
        return BossLifeBar.isOnBossMode;
    }

    internal static bool IsPickupsOnHudAllowedOnThisBoss() {
        return GetCurrentChapterIndex() == 4 || GetCurrentChapterIndex() == 8;
    }

    /// <summary>
    /// Loads a scene while holding activation until the bar animation reaches full. Unity's
    /// progress stops at 0.9 while activation is held, so dividing by 0.9 maps it to 0 to 1; for
    /// example, 0.45 gives 0.5. MoveTowards moves the bar by at most progressAnimationMultiplier
    /// per second, so filling an empty bar takes at least about one second.
    /// </summary>
    IEnumerator LoadYourAsyncScene(string sceneName)
    {
        isLoading = true;
        lastSceneLoaded = sceneName;
        Debug.Log("Loading scene "+sceneName);
        selectedLevelIsDark = false;
        // Classifying the target path before the load sets levelType and the chapter early; the
        // second call, after loading, checks the scene that actually became active.
        CheckLevelType(true, sceneName);
        AsyncOperation asyncLoad = SceneManager.LoadSceneAsync(sceneName);
        StreamerScreen.instance.ShowLoadbar(0);
        asyncLoad.allowSceneActivation = false;
        yield return 0;
        while (!asyncLoad.isDone)
        {
            targetValue = asyncLoad.progress / 0.9f;
            currentValue = Mathf.MoveTowards(currentValue, targetValue, progressAnimationMultiplier * Time.deltaTime);
            if (Mathf.Approximately(currentValue, 1.0f))
            {
                asyncLoad.allowSceneActivation = true;
            }
            else
            {
                StreamerScreen.instance.ShowLoadbar(currentValue);
            }
            yield return null;
        }
        DynamicGI.UpdateEnvironment();
        CheckLevelType(true, "");
        isLoading = false;
        StreamerScreen.instance.ShowLoadbar(-1);
    }


    /// <summary>
    /// Switches to the blank scene first, frees unused assets and runs a garbage collection, then
    /// loads the target with the same held-activation progress bar. Main-menu loads clear game
    /// state both before and after the blank scene, and destroy the player once the menu has
    /// loaded. The bar state is local, so each call starts the bar at 0, and afterLoading runs
    /// last, after the level type is rechecked.
    /// </summary>
    public static IEnumerator LoadYourAsyncScene(string sceneName, System.Action afterLoading = null)
    {
        float currentValue = 0;
        float progressAnimationMultiplier = 1f;

        instance.isLoading = true;
        yield return null;
        instance.selectedLevelIsDark = false;

        var isLoadingMainMenu = sceneName == MadMulletCopTM.instance.mainmenuSceneName;
        Debug.Log("---loading main menu: " + isLoadingMainMenu);
        if (isLoadingMainMenu)
        {
            MadMulletCopTM.instance.ClearForMainMenuReturn();
        }
        MadMulletCopTM.instance.PrepareForSceneLoad();
        MainLoading.instance.ShowNewLoading();
        // The blank scene is loaded in single mode, which unloads the previous level; this step is
        // skipped while the blank scene is still loaded.
        if (!(instance.blank4LoadingScene.IsValid() && instance.blank4LoadingScene.isLoaded))
        {
            var asyncUnload = SceneManager.LoadSceneAsync(instance.bnam);
            yield return 0;

            while (asyncUnload != null && !(asyncUnload.isDone))
            {
                Debug.Log("unloading " + (asyncUnload.progress * 100f) + "%");
                yield return 0;
            }
        }

        yield return 0;
        // Runs after the blank scene has replaced the level, so the old level's assets are no
        // longer referenced and can be freed.
        var asyncUnloadResources = Resources.UnloadUnusedAssets();
        while(!asyncUnloadResources.isDone)
        {
            yield return null;
        }
        yield return 0;
        System.GC.Collect();
        yield return 0;
        if (isLoadingMainMenu)
        {
            MadMulletCopTM.instance.ClearForMainMenuReturn(secondwind:true);
        }

        Debug.Log("--++pronto, descarregou (na verdade carregou uma cena em branco). na proxima vai a cena " + sceneName);
        StreamerScreen.instance.debugText.text += ".init.";
        instance.CheckLevelType(true, sceneName);
        var asyncLoad = SceneManager.LoadSceneAsync(sceneName);
        asyncLoad.allowSceneActivation = false;
        yield return 0;
        Debug.Log("init load " + sceneName);
        StreamerScreen.instance.debugText.text += "ln...";
        while (!asyncLoad.isDone)
        {
            float targetValue = asyncLoad.progress / 0.9f;
            currentValue = Mathf.MoveTowards(currentValue, targetValue, progressAnimationMultiplier * Time.deltaTime);
            if (Mathf.Approximately(currentValue, 1.0f))
            {
                asyncLoad.allowSceneActivation = true;
            }
            else
            {
                if (MainLoading.instance)
                {
                    MainLoading.instance.ShowLoadbar(currentValue);
                }
            }
            yield return null;
        }
        asyncLoad.allowSceneActivation = true;
        if (isLoadingMainMenu && MainPlayer.instance)
        {
            Destroy(MainPlayer.instance.gameObject);
        }

        MainLoading.instance.gameObject.SetActive(false);
        DynamicGI.UpdateEnvironment();
        // Clears the tutorial flag, since this path loads the scene without going through
        // GetSceneNameToLoadBuddy, the method that normally clears it.
        FlagSceneLoadedOtherMeans();
        instance.isLoading = false;
        StreamerScreen.instance.debugText.text += "cmplte!";
        instance.CheckLevelType();

        if (afterLoading != null)
        {
            afterLoading();
        }
    }

    /// <summary>
    /// Endless runs (other than ultimate endless) restart at the retry intro, or at the sniper
    /// scene in sniper-only mode. Other runs keep the floor number and load again through the
    /// normal selection, going to the intro level first when the chapter asks for that on retry.
    /// </summary>
    public static void RetryCurrentLevel()
    {
        MainPlayer.FlagLevelRetry();
        if (MadMulletCopTM.IsEndlessGame() && !MadMulletCopTM.IsUltimateEndlessGame()) {
            string sceneName = instance.endlessIntroRetryScene.GetSceneName();
            if (MadMulletCopTM.IsEndessSniperOnly()) {
                sceneName = GetEndlessSniperScene();
            }
            instance.StartCoroutine(instance.LoadYourAsyncScene(sceneName));
        }
        else
        {
            if (instance.GetCurrentChapterData().retryToTutorialLevel)
            {
                SetTutorialLevelNext();
            }
            LoadNextCurrentLevel(false);
            if (ElevatorBox.currentElevator)
            {
                ElevatorBox.currentElevator.UpdateFloorIndicators();
            }
        }
    }

    /// <summary>
    /// Pads to two digits for display: 7 becomes "07", and 12 stays "12".
    /// </summary>
    internal string GetCurrentFloorNumber()
    {
        var f = floorNumber.ToString() ?? "";
        if (f.Length < 2)
        {
            f = "0" + f;
        }
        return f;
    }

    internal int GetCurrFloorNumber()
    {
        return floorNumber;
    }

    internal void SetParentOfLevel(Transform transform)
    {
        if(instance.currentLevel)
            transform.parent = instance.currentLevel.transform;
    }


    /// <summary>
    /// True only if every listed chapter (0 to 8, without 3) has a clear flag for the given
    /// difficulty. Keys are "CHPCLR:" plus the chapter, "!" and the difficulty index, so chapter 2
    /// at index 1 is "CHPCLR:2!1".
    /// </summary>
    public bool GameClearedOn(MadMulletCopTM.GameDifficulty difficulty)
    {
        
        var required = new int[] { 0, 1, 2, 4, 5, 6, 7, 8 };//chaps
        var unlocked = true;
        foreach(var n in required)
        {
            var key = CHAP_CLEAR_DT + n + "!" + MadMulletCopTM.GetDifficultIndex(difficulty);
            var result = false;
            if (pan.PlayerPrefs.GetInt(key, 0) != 0)
            {
                result = true;
            }

            if (!result)
            {
                unlocked = false;
            }
        }
        Debug.Log("-=cleared at difficulty " + difficulty + ": " + unlocked + "=-");
        return unlocked;
    }

    public void CheatFlagCompletedChapters()
    {
    }

    public const string CHAP_CLEAR_DT = "CHPCLR:";

    /// <summary>
    /// Writes the clear flag for the current chapter. If the whole game is now cleared on the
    /// current difficulty, it unlocks that tier's rewards: Easy gets its own, Challenge the
    /// challenge set, Hard and Insane both sets, and Permadeath both sets plus its own. Other
    /// difficulties unlock nothing.
    /// </summary>
    private void FlagChapterCompletedOnDifficulty()
    {
        // The difficulty part of the key comes from GetDifficultIndex(0).
        var key = CHAP_CLEAR_DT + currentChapter + "!" + MadMulletCopTM.GetDifficultIndex(0);
        pan.PlayerPrefs.SetInt(key, 1);
        Debug.Log("Flagging chapter cleared " + currentChapter + " at difficult " + MadMulletCopTM.instance.gameDifficulty + " key: " + key+" result: "+pan.PlayerPrefs.GetInt(key,1));
        if (GameClearedOn(MadMulletCopTM.instance.gameDifficulty))
        {
            if (MadMulletCopTM.instance.gameDifficulty == MadMulletCopTM.GameDifficulty.Easy)
            {
                GameDataHelper.UnlockNewSneakers(4);
                GameDataHelper.FlagAchievCount(50);

            }else if (MadMulletCopTM.instance.gameDifficulty == MadMulletCopTM.GameDifficulty.Challenge)
            {
                UnlockChallengeSneakers();
            }else if (MadMulletCopTM.instance.gameDifficulty == MadMulletCopTM.GameDifficulty.Hard)
            {
                UnlockChallengeSneakers();
                UnlockHardSneakers();
            }else if (MadMulletCopTM.instance.gameDifficulty == MadMulletCopTM.GameDifficulty.Insane)
            {
                UnlockHardSneakers();
                UnlockChallengeSneakers();
            }
            else if (MadMulletCopTM.instance.gameDifficulty == MadMulletCopTM.GameDifficulty.Permadeath)
            {
                UnlockHardSneakers();
                UnlockChallengeSneakers();
                GameDataHelper.UnlockNewSneakers(6);
            }
        }
        MadMulletCopTM.instance.FlagPrefsChange();

    }

    public static void UnlockChallengeSneakers()
    {
        GameDataHelper.UnlockNewSneakers(2);
        GameDataHelper.FlagAchievCount(48);
    }

    public static void UnlockHardSneakers()
    {
        GameDataHelper.UnlockNewSneakers(3);
        GameDataHelper.FlagAchievCount(49);
    }

    /// <summary>
    /// The clear flag is written before the chapter advances, because its key is built from
    /// currentChapter. The shuffle bag is emptied so the next chapter's pool refills it, and the
    /// game is saved after the chapter change is in place.
    /// </summary>
    internal void FlagChapterComplete()
    {
        FlagChapterCompletedOnDifficulty();
        SetCurrentChapterHC(currentChapter + 1);
        chapterExplicitySet = true;
        levelsToSort.Clear();
        Debug.Log("<color=black>--- CAPITULO COMPLETO! --- (salvando....). proximo caputulo: " + currentChapter+"</color>");
        PlayerDataHelper.ChapterWasChanged();
        MadMulletCopTM.SaveCurrentGame();
        nextChapterExtra = 0;
    }

    /// <summary>
    /// Saves once per save file; the "s1" key records that the save was done.
    /// </summary>
    internal void CheckIfSaveNeeded()
    {
        if (CurrentSaveData.GetInt("s1", 0) == 0)
        {
            CurrentSaveData.AddInt("s1", 1);
            MadMulletCopTM.SaveCurrentGame();
        }
    }

    internal static void FlagSceneLoadedOtherMeans()
    {
        instance.ResetTutorialLevelCondition();
        MadMulletCopTM.instance.PrepareForSceneLoad();
    }

    internal static void DoSomeUnloading()
    {
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Sets the floor to the chapter's last floor: a start of 20 with 10 floors gives 1 + 20 + 9 =
    /// 30, so the next load without a floor jump picks the last level.
    /// </summary>
    internal void SetBossNext()
    {
        ResetTutorialLevelCondition();
        SetFloorNumber(1 + GetStartingFloor() + (floorsBeforeBoss-1));
        Debug.Log("floor set to: "+floorNumber);
    }

    /// <summary>
    /// Reading the endless first-elevator flag clears it, so only the first call after it is set
    /// can return true for that reason.
    /// </summary>
    internal bool IsWeaponsOnlyShop()
    {
        var weaponShop = instance.GetBuildSection() == 7 || (MadMulletCopTM.IsEndlessGame() && MadMulletCopTM.instance.endlessFirstElevator);
        MadMulletCopTM.instance.endlessFirstElevator = false;
        return weaponShop;
    }

    internal bool IsFinalbossShop()
    {
        return instance.GetBuildSection() == 7;
    }

    /// <summary>
    /// Checks run in order. Dreamworld and car-lock mode play nothing, and build section 7 stops
    /// the music outside tutorials. Boss levels get no call here. Tutorial levels, offline mode or
    /// forceTut use the alternate stage-music call.
    /// </summary>
    internal static void PlayStageMusic(bool forceTut = false)
    {
        if(MainPlayer.instance.IsOnDreamworld())
        {
            //No music!
            return;
        }
        if(MainPlayer.instance && MainPlayer.OnCarLockMode())
        {
            return;
        }
        if(!instance.IsLevelTutorial() && instance.GetBuildSection()  == 7)
        {
            MusicPlayer.instance.StopCurrentMusic();
            return;
        }
        if (!IsOnBossLevel()) {
            if ((instance.IsLevelTutorial() || MainPlayer.instance.OnOfflineMode() )|| forceTut) {
                MusicPlayer.instance.PlayStageMusic(false, true);
            } else {
                MusicPlayer.instance.PlayStageMusic();
            }
        }
    }
}
