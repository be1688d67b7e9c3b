// The frame loop of the engine stand-in (Unity's player loop): lifecycle messages found by reflection, awakening
// held back while a scene or a copy is built, the destroy queue. Other stand-in modules hook into its events.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Send and Broadcast deliver only these messages; others that Unity sends, such as
    /// OnApplicationPause or OnGUI, are never called by this loop.
    /// </summary>
    internal enum Msg { Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnDisable, OnDestroy, OnApplicationQuit, OnApplicationFocus }

    internal static class EngineLoop
    {
        public static event Action beforeFixedUpdate, afterFixedUpdate, beforeUpdate, afterUpdate, afterLateUpdate, endOfFrame, onReset;

        internal static readonly List<KeyValuePair<Object, double>> destroyQueue = new List<KeyValuePair<Object, double>>();
        internal static int assetDepth;
        static int holdDepth;
        static readonly List<GameObject> pending = new List<GameObject>();
        static readonly List<Component> starts = new List<Component>();
        static readonly List<Component> updating = new List<Component>();
        static readonly Dictionary<(Type, string, string), MethodInfo> methods = new Dictionary<(Type, string, string), MethodInfo>();
        static readonly Dictionary<Type, MethodInfo[]> messages = new Dictionary<Type, MethodInfo[]>();
        static readonly string[] names = Enum.GetNames(typeof(Msg));

        // With arguments given, the overload whose parameter types take them is picked, as the engine does.
        internal static MethodInfo FindMethod(Type type, string name, int parameters, object[] args = null)
        {
            string key = parameters + (args == null ? "" : ":" + string.Join(",", args.Select(a => a?.GetType().FullName)));
            if (methods.TryGetValue((type, name, key), out MethodInfo found))
            {
                return found;
            }
            for (Type t = type; t != null && found == null && t != typeof(Object); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters
                        && (args == null || m.GetParameters().All(p => args[p.Position] == null || p.ParameterType.IsInstanceOfType(args[p.Position]))));
            }
            return methods[(type, name, key)] = found;
        }

        static MethodInfo Message(Object target, Msg msg)
        {
            Type type = target.GetType();
            if (!messages.TryGetValue(type, out MethodInfo[] table))
            {
                table = messages[type] = names.Select((n, i) => FindMethod(type, n, i >= (int)Msg.OnApplicationFocus ? 1 : 0)).ToArray();
            }
            return table[(int)msg];
        }

        internal static void Send(Object target, Msg msg, object arg = null)
        {
            MethodInfo method = Message(target, msg);
            if (method != null)
            {
                Call(target, method, msg >= Msg.OnApplicationFocus ? new[] { arg } : null);
            }
        }

        internal static void Call(Object target, MethodInfo method, object[] args)
        {
            try
            {
                method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        static void Raise(Action hooks)
        {
            if (hooks == null)
            {
                return;
            }
            foreach (Action hook in hooks.GetInvocationList())
            {
                try
                {
                    hook();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        internal static void Created(GameObject go)
        {
            if (assetDepth > 0)
            {
                go.held = true;
                return;
            }
            go.sceneData = SceneManager.target ?? SceneManager.active;
            GameObject.all.Add(go);
            if (holdDepth > 0)
            {
                go.held = true;
                pending.Add(go);
            }
        }

        internal static void Hold(Action build)
        {
            holdDepth++;
            try
            {
                build();
            }
            finally
            {
                if (--holdDepth == 0)
                {
                    GameObject[] list = pending.ToArray();
                    pending.Clear();
                    foreach (GameObject go in list)
                    {
                        go.held = false;
                    }
                    foreach (GameObject go in list)
                    {
                        foreach (Component c in go.components.ToArray())
                        {
                            Enable(c);
                        }
                    }
                }
            }
        }

        internal static void Enable(Component c)
        {
            GameObject go = c.gameObject;
            if (c.destroyed || go.held || !go.activeInHierarchy)
            {
                return;
            }
            if (!c.awoken)
            {
                c.awoken = true;
                Send(c, Msg.Awake);
            }
            if (!c.enabledSent && !c.destroyed && go.activeInHierarchy && !(c is Behaviour b && !b.enabled))
            {
                c.enabledSent = true;
                Send(c, Msg.OnEnable);
                if (!c.started)
                {
                    starts.Add(c);
                }
            }
        }

        internal static void Disable(Component c, bool deactivated)
        {
            if (c.enabledSent)
            {
                c.enabledSent = false;
                Send(c, Msg.OnDisable);
            }
            if (deactivated && c is MonoBehaviour mb)
            {
                mb.StopAllCoroutines();
            }
        }

        internal static void Refresh(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (go.activeInHierarchy)
                {
                    Enable(c);
                }
                else
                {
                    Disable(c, true);
                }
            }
            foreach (Transform child in go.transform)
            {
                if (child.gameObject.activeSelf)
                {
                    Refresh(child.gameObject);
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed)
            {
                return;
            }
            if (obj is GameObject go)
            {
                var tree = new List<GameObject>();
                Collect(go, tree);
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g.components.ToArray())
                    {
                        Disable(c, true);
                    }
                }
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g.components.ToArray())
                    {
                        if (c.awoken && !c.destroyed)
                        {
                            Send(c, Msg.OnDestroy);
                        }
                    }
                }
                go.transform.Detach();
                foreach (GameObject g in tree)
                {
                    MarkDestroyed(g);
                }
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the Transform component is not permitted; destroy the GameObject instead.");
            }
            else if (obj is Component c)
            {
                Disable(c, true);
                if (c.awoken)
                {
                    Send(c, Msg.OnDestroy);
                }
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
            else
            {
                obj.destroyed = true;
            }
        }

        static void Collect(GameObject go, List<GameObject> tree)
        {
            tree.Add(go);
            foreach (Transform child in go.transform)
            {
                Collect(child.gameObject, tree);
            }
        }

        static void MarkDestroyed(GameObject go)
        {
            GameObject.all.Remove(go);
            foreach (Component c in go.components)
            {
                c.destroyed = true;
            }
            go.destroyed = true;
        }

        internal static void Frame()
        {
            Time.Advance();
            SceneManager.Process();
            RunStarts();
            while (Time.FixedStep())
            {
                Raise(beforeFixedUpdate);
                Pass(Msg.FixedUpdate);
                Raise(afterFixedUpdate);
            }
            RunStarts();
            Raise(beforeUpdate);
            Pass(Msg.Update);
            MonoBehaviour.RunInvokes();
            Coroutine.Resume(false);
            Raise(afterUpdate);
            Pass(Msg.LateUpdate);
            Raise(afterLateUpdate);
            Coroutine.Resume(true);
            Raise(endOfFrame);
            // Due Destroy calls take effect only here, after the end-of-frame coroutines and
            // hooks, whereas Unity destroys objects before rendering and so before
            // WaitForEndOfFrame resumes; OnDestroy may queue more due entries, so the check
            // repeats until none are left.
            while (destroyQueue.Any(p => p.Value <= Time.now))
            {
                KeyValuePair<Object, double>[] due = destroyQueue.Where(p => p.Value <= Time.now).ToArray();
                destroyQueue.RemoveAll(p => p.Value <= Time.now);
                foreach (KeyValuePair<Object, double> p in due)
                {
                    DestroyNow(p.Key);
                }
            }
            updating.RemoveAll(c => c.destroyed);
        }

        static void RunStarts()
        {
            while (starts.Count > 0)
            {
                Component[] list = starts.ToArray();
                starts.Clear();
                foreach (Component c in list)
                {
                    if (!c.started && c.enabledSent && !c.destroyed && !DestroyDue(c))
                    {
                        c.started = true;
                        if (Message(c, Msg.FixedUpdate) != null || Message(c, Msg.Update) != null || Message(c, Msg.LateUpdate) != null)
                        {
                            updating.Add(c);
                        }
                        Send(c, Msg.Start);
                    }
                }
            }
        }

        // As in Unity, a component whose object is destroyed before its first frame (a duplicate singleton in Awake) gets no Start.
        static bool DestroyDue(Component c)
        {
            foreach (KeyValuePair<Object, double> p in destroyQueue)
            {
                for (Transform t = c.transform; p.Value <= Time.now && t != null; t = t.parent)
                {
                    if (ReferenceEquals(p.Key, c) || ReferenceEquals(p.Key, t.gameObject))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        static void Pass(Msg msg)
        {
            foreach (Component c in updating.ToArray())
            {
                if (c.enabledSent && !c.destroyed)
                {
                    Send(c, msg);
                }
            }
        }

        internal static void Broadcast(Msg msg, object arg)
        {
            foreach (GameObject go in GameObject.all.ToArray())
            {
                if (!go.held && go.activeInHierarchy)
                {
                    foreach (Component c in go.components.ToArray())
                    {
                        Send(c, msg, arg);
                    }
                }
            }
        }

        /// <summary>
        /// Unity has no such call: every object is dropped without OnDisable or OnDestroy, and all
        /// queues, scenes and time start over before the onReset hooks run.
        /// </summary>
        internal static void Reset()
        {
            foreach (GameObject go in GameObject.all.ToArray())
            {
                MarkDestroyed(go);
            }
            pending.Clear();
            starts.Clear();
            updating.Clear();
            destroyQueue.Clear();
            holdDepth = assetDepth = 0;
            Coroutine.running.Clear();
            MonoBehaviour.invokes.Clear();
            SceneManager.Reset();
            Time.Reset();
            Raise(onReset);
        }
    }
}
