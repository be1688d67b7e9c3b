/*
 * Options window that switches tabs, toggles the VHS filter and sets game difficulty, with the
 * settings held in MadMulletCopTM.instance. Every setting change ends in RefreshScreen, which
 * copies the current difficulty into difficultyBt. ShowTab keeps one tab active and makes that
 * tab's first button the first-selected control. Update reads tab-navigation input, closes the
 * window once the pause menu is gone and hides the listed buttons in the demo.
 */
using UnityEngine;
using InControl;

public class WindowOptions : BaseWindowUI {
    public RectTransform[] vhsFilterRefs;
    public void ChangeVHSFilter() {
        bool usesFilter = MadMulletCopTM.instance.UsesVHSFilter();
        MadMulletCopTM.instance.SwitchesVHSFilter(!usesFilter);
        RefreshScreen();
    }
    public void SetVHSFilterOn() {

        MadMulletCopTM.instance.SwitchesVHSFilter(true);
        RefreshScreen();
    }
    public void SetVHSFilterOff() {

        MadMulletCopTM.instance.SwitchesVHSFilter(false);
        RefreshScreen();
    }

    public ButtonComposed difficultyBt;

    public GameObject[] tabs;

    [SerializeField]
    public GameObject[] tabFirstButton;
    public int tabIndex = 0;
    public override void OnEnable() {
        base.OnEnable();
        ShowTab(tabIndex);
        RefreshScreen();
    }
    public void ShowTab(int v) {
        // Clamping means there is no wrap-around: with 3 tabs, next on index 2 stays on 2.
        // tabFirstButton needs an entry for every tab index.
        v = Mathf.Clamp(v, 0, tabs.Length - 1);
        tabIndex = v;
        ChangeFirstSelected(tabFirstButton[v]);
        for (int i = 0; i < tabs.Length; i++) {
            tabs[i].SetActive(i == v);
        }
    }
    public void ShowNextTab(bool next) {
        if (next) {
            ShowTab(tabIndex + 1);
        } else {
            ShowTab(tabIndex - 1);
        }

    }

    public GameObject[] buttonsNotOnDemo;

    public override void Update() {
        base.Update();
        // Returning right after deactivating skips tab input and demo handling for this frame.
        if (MadMulletCopTM.PauseMenuNomore()) {
            this.gameObject.SetActive(false);
            return;
        }

        if (PlayerInput.PressedNavTabNext()) {
            Debug.Log("proximo");
            ShowTab(tabIndex + 1);
        } else if (PlayerInput.PressedNavTabPrev()) {
            Debug.Log("previo");
            ShowTab(tabIndex - 1);
        }
        // These are hidden again every frame in the demo, so anything that re-enables them is
        // undone on the next frame.
        if (GameDataHelper.IsDemo()) {
            foreach (var item in buttonsNotOnDemo) item.SetActive(false);
        }


    }

    public void ClickedDifficulty(int newDiff) {
        // The int from the UI event is cast straight to the enum, so each button must pass a
        // GameDifficulty value.
        MadMulletCopTM.instance.gameDifficulty = (MadMulletCopTM.GameDifficulty)newDiff;
        RefreshScreen();
    }

    private void RefreshScreen() {
        int currentDifficulty = (int)MadMulletCopTM.instance.gameDifficulty;
        if (difficultyBt) {
            difficultyBt.ChangeState(currentDifficulty);
        }
    }
}
