/*
 * Declares an InControl action set that names and creates every player action in its constructor,
 * so the set can save, load and query them as one unit. The constructor first creates
 * single-direction actions for the left stick, the select stick and the right stick. It then pairs
 * them into the two-axis movement, fullSelection and look actions, which take their values from
 * those directional actions. No bindings are added here; the constructor only names and creates
 * actions.
 */
using InControl;
using UnityEngine;

public class GlobalActionsSet : PlayerActionSet
{
    /// <summary>
    /// pause and pauseNOT are separate actions, so a press on a pauseNOT button can cancel a pause
    /// read on the same frame.
    /// </summary>
    public PlayerAction pause;
    public PlayerAction pauseNOT;

    public PlayerAction selectKey;

    public PlayerAction upgradesWindow;

    /// <summary>
    /// Each two-axis action combines four directional actions, and it can only be built after the
    /// constructor has created those four.
    /// </summary>
    public PlayerTwoAxisAction movement;

    public PlayerTwoAxisAction fullSelection;

    public PlayerTwoAxisAction look;

    public PlayerAction interact;

    public PlayerAction triggerFire;
    public PlayerAction triggerAlt;
    public PlayerAction triggerThird;

    public PlayerAction weaponReload;

    public PlayerAction crouch;

    public PlayerAction justSlide;
    public PlayerAction jump;

    public PlayerAction selectPrevious;
    public PlayerAction selectNext;

    public PlayerAction navigateTabPrevious;
    public PlayerAction navigateTabNext;

    public PlayerAction throwItem;

    public PlayerAction kick;

    public PlayerAction confirm;
    public PlayerAction cancel;
    public PlayerAction delete;

    public PlayerAction leftStickVertical;
    public PlayerAction leftStickHorizontal;

    public PlayerAction rightStickVertical;
    public PlayerAction rightStickHorizontal;

    public PlayerAction arrowUp;
    public PlayerAction arrowDown;
    public PlayerAction arrowLeft;
    public PlayerAction arrowRight;

    public PlayerAction leftStickXLeft;
    public PlayerAction leftStickXRight;
    public PlayerAction leftStickYUp;
    public PlayerAction leftStickYDown;

    public PlayerAction selectStickXLeft;
    public PlayerAction selectStickXRight;
    public PlayerAction selectStickYUp;
    public PlayerAction selectStickYDown;

    public PlayerAction rightStickXLeft;
    public PlayerAction rightStickXRight;
    public PlayerAction rightStickYUp;
    public PlayerAction rightStickYDown;

    public GlobalActionsSet()
    {
        // InControl uses these strings to tell actions apart in Save and Load output, so renaming
        // one can stop a saved binding string from reaching that action.
        pause = CreatePlayerAction("Pause");
        pauseNOT = CreatePlayerAction("PauseNOT");

        selectKey = CreatePlayerAction("Select");

        upgradesWindow = CreatePlayerAction("UpgradesWindow");

        // The directional actions are created before the two-axis actions further down, because
        // those calls take them as arguments.
        leftStickXLeft = CreatePlayerAction("LeftStickXLeft");
        leftStickXRight = CreatePlayerAction("LeftStickXRight");
        leftStickYUp = CreatePlayerAction("LeftStickYUp");
        leftStickYDown = CreatePlayerAction("LeftStickYDown");

        selectStickXLeft = CreatePlayerAction("SelectStickXLeft");
        selectStickXRight = CreatePlayerAction("SelectStickXRight");
        selectStickYUp = CreatePlayerAction("SelectStickYUp");
        selectStickYDown = CreatePlayerAction("SelectStickYDown");

        rightStickXLeft = CreatePlayerAction("RightStickXLeft");
        rightStickXRight = CreatePlayerAction("RightStickXRight");
        rightStickYUp = CreatePlayerAction("RightStickYUp");
        rightStickYDown = CreatePlayerAction("RightStickYDown");

        // InControl takes the arguments as negative X, positive X, negative Y, positive Y, which
        // is why each down action is passed before its up action.
        movement = CreateTwoAxisPlayerAction(leftStickXLeft, leftStickXRight, leftStickYDown, leftStickYUp);
        // fullSelection reads its own select-stick actions rather than the left-stick ones, so its
        // bindings can differ from movement even where the defaults match.
        fullSelection = CreateTwoAxisPlayerAction(selectStickXLeft, selectStickXRight, selectStickYDown, selectStickYUp);

        look = CreateTwoAxisPlayerAction(rightStickXLeft, rightStickXRight, rightStickYDown, rightStickYUp);

        interact = CreatePlayerAction("Interact");
        triggerFire = CreatePlayerAction("Fire");
        weaponReload = CreatePlayerAction("Reload");
        triggerAlt = CreatePlayerAction("Alt");
        triggerThird = CreatePlayerAction("Alt 2");

        crouch = CreatePlayerAction("Crouch");
        justSlide = CreatePlayerAction("JustSlide");
        jump = CreatePlayerAction("Jump");
        selectPrevious = CreatePlayerAction("Select - previous");
        selectNext = CreatePlayerAction("Select - next");

        throwItem = CreatePlayerAction("Drop Item");

        kick = CreatePlayerAction("Kick");

        confirm = CreatePlayerAction("Confirm");
        cancel = CreatePlayerAction("Cancel");
        delete = CreatePlayerAction("Delete");

        navigateTabPrevious = CreatePlayerAction("Navigate Tab Left");
        navigateTabNext = CreatePlayerAction("Navigate Tab Right"); 
    }

    /// <summary>
    /// Each member has an explicit number, so reordering members keeps every name's integer value;
    /// the names and numbering don't follow the field order above.
    /// </summary>
    public enum PlayerActionSetRef
    {
        LeftStickXLeft = 0,
        LeftStickXRight = 1,
        LeftStickYUp = 2,
        LeftStickYDown = 3,
        Jump = 4,
        UpgradesWindow = 5,
        Fire = 6,
        Crouch = 7,
        Reload = 8,
        Interact = 9,
        JustSlide = 10,
        movement = 11,
        look = 12,
        Confirm = 13,
        Cancel = 14,
        navigateTabPrevious = 15,
        navigateTabNext = 16,
        selectNext = 17,
        selectPrevious = 18,
        delete = 19,
        verticalLeftAnalog = 20,
        pause = 21
    }
}
