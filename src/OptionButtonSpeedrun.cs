/*
 * Two-state toggle held by SpeedrunTimerSys: the speedrun timer, or fixed-stages mode when
 * isFixedStagesButton is set. The shown state is read back from SpeedrunTimerSys rather than kept
 * here, and Save writes it through ShowTimer or SetFixedLevels. OnEnable decides whether the
 * control is usable; while it is, Update polls a controller shortcut that cycles the state like a
 * click. A timer button also refreshes its linked fixed-stages button, fixbutt, on every refresh.
 */
using UnityEngine;
using UnityEngine.UI;

public class OptionButtonSpeedrun : OptBtBase
{
    public int defaultState;

    public GameObject[] buttons;
    public GameObject[] underMarks;

    public bool inverseOrder = false;

    public bool skipPropertySet = false;

    bool motherfucker = false;

    public bool isFixedStagesButton = false;

    public CanvasGroup cv;
    public OptionButtonSpeedrun fixbutt;

    void Awake()
    {
        if (!cv)
        {
            cv = GetComponent<CanvasGroup>();
        }

    }

    void OnEnable()
    {
        RefreshButtons(true);
        // The timer toggle is usable only in chapter index 0 and outside Permadeath; the
        // fixed-stages toggle is always usable. A locked control is made fully transparent and
        // non-interactable.
        bool lockOrNot = MMC.GetCurrentChapterIndex() == 0 && (MadMulletCopTM.instance.gameDifficulty != MadMulletCopTM.GameDifficulty.Permadeath);
        if (isFixedStagesButton)
        {
            lockOrNot = true;
        }
        motherfucker = lockOrNot;
        cv.interactable = lockOrNot;
        cv.alpha = lockOrNot ? 1f : 0.0f;
    }

    internal virtual void RefreshButtons(bool now = false)
    {
        RefreshBt();
    }

    public void RefreshBt()
    {
        int state = CurrentState();
        if (inverseOrder)
        {
            state = buttons.Length - 1 - state;
        }
        for (int i = 0; i < underMarks.Length; i++)
        {
            underMarks[i].SetActive((i == state));
        }
        if (!isFixedStagesButton)
        {
            // Every timer button therefore needs fixbutt set.
            fixbutt.RefreshBt();
        }
    }


    /// <summary>
    /// Maps the system's mode to a button index: 1 when on, 0 when off.
    /// </summary>
    private int CurrentState()
    {
        if (isFixedStagesButton)
        {

            if (SpeedrunTimerSys.OnFixedStagesMode())
            {
                return 1;
            }
            return 0;
        }

        if (SpeedrunTimerSys.OnSpeedrunMode())
        {
            return 1;
        }
        return 0;
    }

    public void ClickedMaster()
    {

        int state = CurrentState();
        if (inverseOrder)
        {
            state = buttons.Length - 1 - state;
        }

        state++;
        if (state >= buttons.Length)
        {
            state = 0;
        }
        if (state < 0)
        {
            state = buttons.Length - 1;
        }
        Save(state);
        RefreshButtons(false);
    }

    internal void Save(float val)
    {
        if (inverseOrder)
        {
            val = buttons.Length - 1 - val;
        }

        // Rounded so that only the value 1 turns the mode on; 0 or any other index turns it off.
        int convertVal = Mathf.RoundToInt(val);
        if (isFixedStagesButton)
        {
            SpeedrunTimerSys.instance.SetFixedLevels(convertVal == 1);
        }
        else
        {
            SpeedrunTimerSys.instance.ShowTimer(convertVal == 1);
        }
    }

    void Update()
    {
        // The flag is set in OnEnable, so a locked control ignores shortcuts.
        if (!motherfucker)
        {
            return;
        }
        // The fixed-stages toggle uses the upgrades-window input and the timer uses reload. Each
        // also shows its label through MenuShortcuts every frame.
        if (isFixedStagesButton)
        {
            bool lockandEquipped = true;
            cv.interactable = lockandEquipped;
            cv.alpha = lockandEquipped ? 1f : 0.0f;
            if (PlayerInput.PressedInventoryUpgradesReally())
            {
                ClickedMaster();
            }
            MenuShortcuts.ShowOption(GlobalActionsSet.PlayerActionSetRef.UpgradesWindow, StringMap.getText("BTN_NORANDOMLVLS"));
            return;
        }

        if (PlayerInput.GetDefaultPlayer().isReloadPressed())
        {
            ClickedMaster();
        }
        MenuShortcuts.ShowOption(GlobalActionsSet.PlayerActionSetRef.Reload, StringMap.getText("CMMND_TOGGLE_SPEEDRUN"));
    }

    public virtual void ClickedButton(GameObject clickedButton)
    {
        int idx = 0;
        for (int i = 0; i < buttons.Length; i++)
        {
            if (clickedButton == buttons[i])
            {
                idx = i;
            }
        }
        Save(idx);
        RefreshButtons(false);
    }



}
