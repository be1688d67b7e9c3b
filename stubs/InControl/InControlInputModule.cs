// Stand-in for InControl's InControlInputModule (InControl): sends submit, cancel and move events to the selected UI
// object from the actions it is given; a held move repeats after 0.8 s, then every 0.1 s.
using UnityEngine;
using UnityEngine.EventSystems;

namespace InControl
{
    public class InControlInputModule : BaseInputModule
    {
        Vector2 lastMove;
        float nextMoveTime;

        public PlayerAction SubmitAction { get; set; }
        public PlayerAction CancelAction { get; set; }
        public PlayerTwoAxisAction MoveAction { get; set; }

        public override void Process()
        {
            GameObject selected = eventSystem.currentSelectedGameObject;
            Vector2 move = MoveAction != null ? MoveAction.Value : Vector2.zero;
            if (selected == null || !eventSystem.sendNavigationEvents)
            {
                lastMove = move;
                return;
            }
            if (move != Vector2.zero && (move != lastMove || Time.realtimeSinceStartup >= nextMoveTime))
            {
                nextMoveTime = Time.realtimeSinceStartup + (move != lastMove ? 0.8f : 0.1f);
                ExecuteEvents.Execute(selected, GetAxisEventData(move.x, move.y, 0.6f), ExecuteEvents.moveHandler);
            }
            lastMove = move;
            if (SubmitAction != null && SubmitAction.WasPressed)
            {
                ExecuteEvents.Execute(selected, GetBaseEventData(), ExecuteEvents.submitHandler);
            }
            if (CancelAction != null && CancelAction.WasPressed)
            {
                ExecuteEvents.Execute(selected, GetBaseEventData(), ExecuteEvents.cancelHandler);
            }
        }
    }
}
