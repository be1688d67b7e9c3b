// Stand-in for Unity's Button (UnityEngine.UI): a click or submit invokes onClick when active and interactable.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Button : Selectable, IPointerClickHandler, ISubmitHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        void Press()
        {
            if (IsActive() && IsInteractable())
            {
                onClick.Invoke();
            }
        }

        /// <summary>
        /// Any pointer button presses here; Unity's Button reacts only to the left button.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            Press();
        }

        public virtual void OnSubmit(BaseEventData eventData)
        {
            Press();
        }
    }
}
