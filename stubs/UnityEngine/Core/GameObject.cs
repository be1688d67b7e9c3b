// Stand-in for Unity's GameObject (UnityEngine): components (found by class or interface), activation, tag, layer,
// scene membership, Find and SendMessage.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Unity's GameObject.Find treats a name containing '/' as a path through the hierarchy, but
    /// this stub's Find compares the whole string with each name, so a path finds nothing.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal SceneData sceneData;
        internal bool held;
        internal bool m_Active = true;

        public GameObject(string name = "New Game Object", params Type[] components)
        {
            this.name = name;
            this.components.Add(new Transform { gameObject = this });
            EngineLoop.Created(this);
            foreach (Type type in components)
            {
                AddComponent(type);
            }
        }

        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool isStatic { get; set; }
        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return m_Active; } }
        public bool activeInHierarchy { get { return m_Active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
        public Scene scene { get { return new Scene(transform.root.gameObject.sceneData); } }

        public void SetActive(bool value)
        {
            if (m_Active == value)
            {
                return;
            }
            bool was = activeInHierarchy;
            m_Active = value;
            if (was != activeInHierarchy)
            {
                EngineLoop.Refresh(this);
            }
        }

        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(RectTransform))
            {
                return transform as RectTransform ?? transform.BecomeRect();
            }
            // Unity's AddComponent first adds any components named by [RequireComponent] and
            // refuses a second [DisallowMultipleComponent] component; this stub ignores both
            // attributes and only creates the one component.
            var c = (Component)Activator.CreateInstance(componentType, true);
            Object.FillSerialized(c, 0);
            c.gameObject = this;
            components.Add(c);
            EngineLoop.Enable(c);
            return c;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public Component GetComponent(Type type)
        {
            return components.FirstOrDefault(type.IsInstanceOfType);
        }

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return Tree(includeInactive).SelectMany(g => g.components.OfType<T>()).FirstOrDefault();
        }

        public Component GetComponentInChildren(Type type)
        {
            return Tree(false).SelectMany(g => g.components).FirstOrDefault(type.IsInstanceOfType);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return Tree(includeInactive).SelectMany(g => g.components.OfType<T>()).ToArray();
        }

        public T GetComponentInParent<T>()
        {
            return GetComponentsInParent<T>().FirstOrDefault();
        }

        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            for (Transform t = transform; t != null; t = t.parent)
            {
                if (includeInactive || t.gameObject.activeInHierarchy)
                {
                    found.AddRange(t.gameObject.components.OfType<T>());
                }
            }
            return found.ToArray();
        }

        IEnumerable<GameObject> Tree(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                yield break;
            }
            yield return this;
            foreach (Transform child in transform)
            {
                foreach (GameObject go in child.gameObject.Tree(includeInactive))
                {
                    yield return go;
                }
            }
        }

        public void SendMessage(string methodName, object value = null)
        {
            if (!Deliver(methodName, value))
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        internal bool Deliver(string methodName, object value)
        {
            bool received = false;
            foreach (Component c in components.ToArray())
            {
                var method = EngineLoop.FindMethod(c.GetType(), methodName, 1) ?? EngineLoop.FindMethod(c.GetType(), methodName, 0);
                if (method != null && !c.destroyed)
                {
                    received = true;
                    EngineLoop.Call(c, method, method.GetParameters().Length == 0 ? null : new[] { value });
                }
            }
            return received;
        }

        public static GameObject Find(string name)
        {
            return all.FirstOrDefault(g => !g.destroyed && g.name == name && g.activeInHierarchy);
        }
    }
}
