/*
 * A UI Button that, while tabConfirmsThis is set, shows the return shortcut hint each frame and
 * turns a cancel press on the default player's input into a click on itself.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
public class ButtonExtended : Button
{
    bool tabConfirmsThis;

    public override void OnPointerClick(PointerEventData eventData)
    {
        base.OnPointerClick(eventData);
    }

    private void Update()
    {
        if (tabConfirmsThis)
        {
            MenuShortcuts.ShowReturnOpt();

            if (PlayerInput.GetDefaultPlayer().PressedCancel())
            {
                var pointerData = new PointerEventData(EventSystem.current);
                // Runs the pointer-click handler directly, so onClick fires as if clicked.
                ExecuteEvents.Execute(gameObject, pointerData, ExecuteEvents.pointerClickHandler);
            }
        }
    }
}
