/*
 * Shows one button group at a time and rebuilds the inherited buttonSet navigation list from that
 * group's buttons, with the exit button last. Enabling always shows group 0.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class LeaderboardsViewHelper : BaseWindowUI
{
    public LeaderboardButtonGroup[] buttonGroup;

    public Selectable exitButton;

    public override void OnEnable()
    {
        base.OnEnable();
        ShowButtonGroup(0);
    }

    public void ShowButtonGroup(int v)
    {
        if(buttonGroup.Length == 0)
        {
            return;
        }
        for(int i =0; i< buttonGroup.Length; i++)
        {
            buttonGroup[i].gameObject.SetActive(i == v);
        }
        // One slot per button plus one for exit; 3 buttons give a 4-slot array with exit at index
        // 3. v must be a valid index and the group must have at least one button.
        buttonSet = new Selectable[(buttonGroup[v].buttons.Length + 1)];
        for(int i = 0;i  < buttonGroup[v].buttons.Length; i++)
        {
            buttonSet[i] = buttonGroup[v].buttons[i].GetComponent<Selectable>();
        }
        buttonSet[buttonSet.Length - 1] = exitButton;
        buttonSet[0] = buttonGroup[v].buttons[0].GetComponent<Selectable>();
        // Group 0 selects mode 0 directly on the sibling LeaderboardsWindowV2; other groups select
        // their first chapter button.
        if(v != 0)
        {
            buttonGroup[v].SelectFirstButton();
        }
        else
        {
            GetComponent<LeaderboardsWindowV2>().SelectMode(0);
        }
    }
}
