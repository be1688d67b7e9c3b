// Stand-in for Unity's InputField (UnityEngine.UI): the text is stored; the host types a line into the selected
// field (Host.Type), and ending the edit fires onEndEdit with the text.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class InputField : Selectable
    {
        [Serializable]
        public class SubmitEvent : UnityEvent<string>
        {
        }

        public string text = "";
        public SubmitEvent onEndEdit = new SubmitEvent();
    }
}
