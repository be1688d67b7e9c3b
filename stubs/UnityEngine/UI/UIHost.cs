// The UI side of the host (Host.Click, Host.Type, Host.ScreenTexts): a mouse click on an object, a line typed into
// the selected input field, and the texts on screen.
using System.Collections.Generic;
using TMPro;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    internal static class UIHost
    {
        static GameObject s_Hovered;

        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Hook()
        {
            EngineLoop.onReset += () => s_Hovered = null;
        }

        // As Unity's pointer input module does for a left click over go: exit and enter, down (selecting), up and click.
        internal static bool Click(GameObject go)
        {
            EventSystem system = EventSystem.current;
            if (go == null || !go.activeInHierarchy || system == null)
            {
                return false;
            }
            PointerEventData data = new PointerEventData(system);
            if (s_Hovered != go)
            {
                List<Transform> left = new List<Transform>();
                for (Transform t = s_Hovered == null ? null : s_Hovered.transform; t != null; t = t.parent)
                {
                    left.Add(t);
                }
                Transform common = go.transform;
                while (common != null && !left.Contains(common))
                {
                    common = common.parent;
                }
                foreach (Transform t in left)
                {
                    if (t == common)
                    {
                        break;
                    }
                    ExecuteEvents.Execute(t.gameObject, data, ExecuteEvents.pointerExitHandler);
                }
                for (Transform t = go.transform; t != common; t = t.parent)
                {
                    ExecuteEvents.Execute(t.gameObject, data, ExecuteEvents.pointerEnterHandler);
                }
                s_Hovered = go;
            }
            if (ExecuteEvents.GetEventHandler<ISelectHandler>(go) != system.currentSelectedGameObject)
            {
                system.SetSelectedGameObject(null, data);
            }
            // Unlike Unity's input module, no raycast finds go and no potential-drag, drag or drop
            // events are sent. Down, up and click all run within this one call.
            GameObject press = ExecuteEvents.ExecuteHierarchy(go, data, ExecuteEvents.pointerDownHandler);
            if (press == null)
            {
                press = ExecuteEvents.GetEventHandler<IPointerClickHandler>(go);
            }
            ExecuteEvents.Execute(press, data, ExecuteEvents.pointerUpHandler);
            if (press != null && press == ExecuteEvents.GetEventHandler<IPointerClickHandler>(go))
            {
                ExecuteEvents.Execute(press, data, ExecuteEvents.pointerClickHandler);
            }
            return press != null;
        }

        internal static bool Type(string line)
        {
            GameObject selected = EventSystem.current == null ? null : EventSystem.current.currentSelectedGameObject;
            InputField field = selected == null ? null : selected.GetComponent<InputField>();
            if (field == null || !field.IsActive() || !field.IsInteractable())
            {
                return false;
            }
            field.text = line;
            field.onEndEdit.Invoke(line);
            return true;
        }

        internal static List<string> ScreenTexts()
        {
            List<string> texts = new List<string>();
            foreach (GameObject go in GameObject.all.ToArray())
            {
                if (go.transform.parent == null && !go.destroyed)
                {
                    foreach (Graphic g in go.GetComponentsInChildren<Graphic>())
                    {
                        string text = g is Text ? ((Text)g).text : g is TMP_Text ? ((TMP_Text)g).text : null;
                        if (g.isActiveAndEnabled && !string.IsNullOrEmpty(text))
                        {
                            texts.Add(text);
                        }
                    }
                }
            }
            return texts;
        }
    }
}
