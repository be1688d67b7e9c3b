// Stand-in for Unity's EventSystem (UnityEngine.EventSystems): tracks the selected object and runs the input module.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> s_EventSystems = new List<EventSystem>();

        GameObject m_CurrentSelected;
        BaseInputModule m_CurrentInputModule;

        public GameObject firstSelectedGameObject;
        public bool sendNavigationEvents = true;

        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Hook()
        {
            EngineLoop.onReset += s_EventSystems.Clear;
        }

        public static EventSystem current
        {
            get { return s_EventSystems.Count > 0 ? s_EventSystems[0] : null; }
        }

        public GameObject currentSelectedGameObject
        {
            get { return m_CurrentSelected; }
        }

        public bool alreadySelecting { get; private set; }

        public void SetSelectedGameObject(GameObject selected)
        {
            SetSelectedGameObject(selected, new BaseEventData(this));
        }

        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
        {
            if (alreadySelecting)
            {
                Debug.LogError("Attempting to select " + selected + " while already selecting an object.");
                return;
            }
            if (selected == m_CurrentSelected)
            {
                return;
            }
            alreadySelecting = true;
            ExecuteEvents.Execute(m_CurrentSelected, pointer, ExecuteEvents.deselectHandler);
            m_CurrentSelected = selected;
            ExecuteEvents.Execute(m_CurrentSelected, pointer, ExecuteEvents.selectHandler);
            alreadySelecting = false;
        }

        protected override void OnEnable()
        {
            s_EventSystems.Add(this);
        }

        protected override void OnDisable()
        {
            m_CurrentInputModule = null;
            s_EventSystems.Remove(this);
        }

        protected virtual void Update()
        {
            if (current != this)
            {
                return;
            }
            // Unity ticks every module, takes the first whose IsModuleSupported and
            // ShouldActivateModule pass and deactivates the old one on a change; this stub takes
            // the first active module and calls only ActivateModule and Process.
            BaseInputModule module = null;
            foreach (BaseInputModule m in GetComponents<BaseInputModule>())
            {
                if (m.IsActive())
                {
                    module = m;
                    break;
                }
            }
            if (module != m_CurrentInputModule)
            {
                m_CurrentInputModule = module;
                if (module != null)
                {
                    module.ActivateModule();
                }
            }
            if (module != null)
            {
                module.Process();
            }
        }
    }
}
