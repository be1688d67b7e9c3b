/*
 * Runs the save-file screen. On enable, every slot after the first is rebuilt as a copy of the
 * first button and filled from its save, or shown as a new game. Choosing a slot loads it or
 * starts new game data for it, then hides this window and opens either the difficulty screen or
 * chapter select. Deleting goes through a popup that takes this window's place, and selectedFile
 * records which slot to clear.
 */
using Steamworks;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using pan;

public class GameSelectWindow : BaseWindowUI
{
    public GameSelectButton[] gameButtons;
    public WindowDifficultSelect difficultScreen;
    public ScreenChapterSelect chapterSelectScreen;
    public bool isChapterSelectVersion;
    public GameObject deleteFilePopup;

    int selectedFile = 0;

    public override void OnEnable()
    {
        Debug.Log("Enable GSW");
        base.OnEnable();
        // On each enable, slots 1 onward are replaced by fresh clones of slot 0 with the same
        // position and parent. buttonSet is updated along with them so base navigation uses the
        // clones.
        for (int i = 0; i < gameButtons.Length; i++)
        {
            if (i > 0)
            {
                var g = GameObject.Instantiate(gameButtons[0].gameObject, gameButtons[i].transform.position, gameButtons[i].transform.rotation, gameButtons[i].transform.parent);
                GameObject.Destroy(gameButtons[i].gameObject);
                gameButtons[i] = g.GetComponent<GameSelectButton>();
                buttonSet[i] = g.GetComponent<Button>();
            }
            // The slot's stored chapter sets the caption; a save without one shows chapter 0.
            if (MadMulletCopTM.IsThereSaveForSlot(i))
            {
                int c = MadMulletCopTM.GetSaveForSlot(i).GetInt("chapter", 0);
                gameButtons[i].FillData(c, i);
            }
            else
            {
                gameButtons[i].FillData(-1, i);
            }

            if (isChapterSelectVersion)
            {
                gameButtons[i].AllowClicking(true);
            }
        }

        // Demo builds with saving disabled skip the choice and open slot 0 directly.
        if (GameDataHelper.IsDemo() && !GameDataHelper.IsSaveLoadAllowed())
        {
            ClickedOnGameButton(gameButtons[0].gameObject);
        }
    }

    public override void OnDisable()
    {
        base.OnDisable();
    }

    /// <summary>
    /// A slot with a save is loaded, and an empty one starts a new game; both paths hand over to
    /// the same next screen.
    /// </summary>
    public void ClickedOnGameButton(GameObject g)
    {
        int saveIndex = -1;

        for (int i = 0; i < gameButtons.Length; i++)
        {
            if (g == gameButtons[i].gameObject)
            {
                saveIndex = i;
            }
        }

        if (MadMulletCopTM.IsThereSaveForSlot(saveIndex))
        {
            LoadGame(saveIndex);
        }
        else
        {
            NewGame(saveIndex);
        }
    }

    public void ClickedOnDeleteButton(GameObject g)
    {
        if (!DeleteOptionIsAvailable())
        {
            return;
        }

        for (int i = 0; i < gameButtons.Length; i++)
        {
            if (g == gameButtons[i].deleteButton.gameObject)
            {
                selectedFile = i;
            }
        }

        Debug.Log("selected file to delete: " + selectedFile.ToString() + " at " + this.name);
        ShowDeleteScreen(true);
    }

    /// <summary>
    /// Showing the window again runs OnEnable, which refills the slot from the save that still
    /// exists. The explicit FillData(-1, -1) afterwards is what shows the slot as empty before the
    /// save itself is deleted.
    /// </summary>
    public void DeleteFileAtAll()
    {
        ShowDeleteScreen(false);
        Debug.Log("Delete file optioned for index " + selectedFile.ToString() + " at " + this.name);
        gameButtons[selectedFile].FillData(-1, -1);
        PlatformManager.DeleteSave(MadMulletCopTM.GetGameFileName(selectedFile));
    }

    /// <summary>
    /// The popup and this window are never shown together.
    /// </summary>
    private void ShowDeleteScreen(bool showIt)
    {
        deleteFilePopup.SetActive(showIt);
        gameObject.SetActive(!showIt);
    }

    void LoadGame(int index)
    {
        MadMulletCopTM.instance.LoadGamefile(index);
        gameObject.SetActive(false);

        // The difficulty screen replaces chapter select only when AvoidChapterSelectScreen holds
        // and this is not the chapter-select variant.
        if (GameDataHelper.i.AvoidChapterSelectScreen() && !isChapterSelectVersion)
        {
            difficultScreen.ShowAsVersionB();
        }
        else
        {
            chapterSelectScreen.gameObject.SetActive(true);
        }
    }
    void NewGame(int index)
    {
        MadMulletCopTM.instance.InitNewGameData(index);
        gameObject.SetActive(false);
        Debug.Log("GSW new game" + gameObject.activeSelf.ToString());

        if (GameDataHelper.i.AvoidChapterSelectScreen() && !isChapterSelectVersion)
        {
            difficultScreen.ShowAsVersionB();
        }
        else
        {
            chapterSelectScreen.gameObject.SetActive(true);
        }
    }

    private bool DeleteOptionIsAvailable()
    {
        return true;
    }

    /// <summary>
    /// While the popup is hidden, pressing delete opens the popup for the selected slot if that
    /// slot's delete button is visible. base.Update runs only on frames where delete was not
    /// pressed.
    /// </summary>
    public override void Update()
    {
        if (!deleteFilePopup.activeSelf)
        {
            if (DeleteOptionIsAvailable())
            {
                MenuShortcuts.instance.ShowButton(GlobalActionsSet.PlayerActionSetRef.delete, StringMap.getText("SHORTCUT_DELETE"));
            }
            MenuShortcuts.ShowJustConfirmOption();
            if (DeleteOptionIsAvailable() && PlayerInput.GetDefaultPlayer().DeleteWasPressed())
            {
                var selGo = EventSystem.current.currentSelectedGameObject;

                if (selGo)
                {
                    Debug.Log("evt selected: " + selGo + " bcause delete");

                    for (int i = 0; i < gameButtons.Length; i++)
                    {
                        if (gameButtons[i].gameObject == selGo)
                        {
                            var gameSelButton = selGo.gameObject.GetComponent<GameSelectButton>();
                            if (gameSelButton.deleteButton.activeSelf)
                            {
                                ClickedOnDeleteButton(gameSelButton.deleteButton);
                            }
                        }
                    }
                }
            }
            else
            {
                base.Update();
            }
        }
    }
}
