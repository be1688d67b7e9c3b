/*
 * Sets up UI navigation for an InControlInputModule on the same object. At Start it builds a
 * GlobalActionsSet and binds keyboard keys to its confirm, cancel and directional actions. When
 * PlayerInput.gamepadAllowed is true, it also binds the gamepad stick and d-pad. It then hands
 * confirm, cancel and movement to the module. The bindings are made only once, so a later change
 * to gamepadAllowed neither adds nor removes any.
 */
using InControl;
using UnityEngine;

public class InControlQuickHelper : MonoBehaviour
{
    InControlInputModule inputModule;
    GlobalActionsSet actionSet;

    // Start is called before the first frame update
    void Start()
    {
        // The module must sit on this GameObject, because the assignments at the end write into
        // it.
        inputModule = GetComponent<InControlInputModule>();

        actionSet = new GlobalActionsSet();

        actionSet.confirm.AddDefaultBinding(Key.Return);
        actionSet.confirm.AddDefaultBinding(Key.E);

        actionSet.cancel.AddDefaultBinding(Key.Escape);
        actionSet.cancel.AddDefaultBinding(Key.Backspace);

        // These two gamepad face buttons are bound even when gamepadAllowed is false, unlike the
        // stick and d-pad bindings below.
        actionSet.cancel.AddDefaultBinding(InputControlType.Action2);
        actionSet.confirm.AddDefaultBinding(InputControlType.Action1);




        // Each direction gets a letter key and an arrow key, and, with gamepads allowed, both the
        // left stick and the d-pad.
        actionSet.leftStickXLeft.AddDefaultBinding(Key.A);
        actionSet.leftStickXLeft.AddDefaultBinding(Key.LeftArrow);

        if (PlayerInput.gamepadAllowed)
        {
            actionSet.leftStickXLeft.AddDefaultBinding(InputControlType.LeftStickLeft);
            actionSet.leftStickXLeft.AddDefaultBinding(InputControlType.DPadLeft);
        }

        actionSet.leftStickXRight.AddDefaultBinding(Key.D);
        actionSet.leftStickXRight.AddDefaultBinding(Key.RightArrow);

        if (PlayerInput.gamepadAllowed)
        {
            actionSet.leftStickXRight.AddDefaultBinding(InputControlType.LeftStickRight);
            actionSet.leftStickXRight.AddDefaultBinding(InputControlType.DPadRight);
        }

        actionSet.leftStickYUp.AddDefaultBinding(Key.W);
        actionSet.leftStickYUp.AddDefaultBinding(Key.UpArrow);

        if (PlayerInput.gamepadAllowed)
        {
            actionSet.leftStickYUp.AddDefaultBinding(InputControlType.LeftStickUp);
            actionSet.leftStickYUp.AddDefaultBinding(InputControlType.DPadUp);
        }

        actionSet.leftStickYDown.AddDefaultBinding(Key.S);
        actionSet.leftStickYDown.AddDefaultBinding(Key.DownArrow);

        if (PlayerInput.gamepadAllowed)
        {
            actionSet.leftStickYDown.AddDefaultBinding(InputControlType.LeftStickDown);
            actionSet.leftStickYDown.AddDefaultBinding(InputControlType.DPadDown);
        }

        // The select actions take only the letter keys from the keyboard, with no arrow keys.
        actionSet.selectStickXLeft.AddDefaultBinding(Key.A);

        if (PlayerInput.gamepadAllowed)
        {
            actionSet.selectStickXLeft.AddDefaultBinding(InputControlType.LeftStickLeft);
            actionSet.selectStickXLeft.AddDefaultBinding(InputControlType.DPadLeft);
        }

        actionSet.selectStickXRight.AddDefaultBinding(Key.D);

        if (PlayerInput.gamepadAllowed)
        {
            actionSet.selectStickXRight.AddDefaultBinding(InputControlType.LeftStickRight);
            actionSet.selectStickXRight.AddDefaultBinding(InputControlType.DPadRight);
        }

        actionSet.selectStickYUp.AddDefaultBinding(Key.W);

        if (PlayerInput.gamepadAllowed)
        {
            actionSet.selectStickYUp.AddDefaultBinding(InputControlType.LeftStickUp);
            actionSet.selectStickYUp.AddDefaultBinding(InputControlType.DPadUp);
        }

        actionSet.selectStickYDown.AddDefaultBinding(Key.S);

        if (PlayerInput.gamepadAllowed)
        {
            actionSet.selectStickYDown.AddDefaultBinding(InputControlType.LeftStickDown);
            actionSet.selectStickYDown.AddDefaultBinding(InputControlType.DPadDown);
        }

        // Assigned last so the module receives actions whose default bindings are already in
        // place.
        inputModule.SubmitAction = actionSet.confirm;
        inputModule.CancelAction = actionSet.cancel;
        inputModule.MoveAction = actionSet.movement;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
