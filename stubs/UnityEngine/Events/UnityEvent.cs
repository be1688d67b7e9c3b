// Stand-in for Unity's UnityEvent family (UnityEngine.Events): runtime listeners, and persistent listeners
// that a builder wires by target and method name as the editor would.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public abstract class UnityEventBase
    {
        [Serializable]
        class PersistentCall
        {
            public Object target;
            public string methodName;
            public object[] arguments;
        }

        List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
        [NonSerialized] List<Delegate> m_Calls = new List<Delegate>();

        public int GetPersistentEventCount()
        {
            return m_PersistentCalls.Count;
        }

        public Object GetPersistentTarget(int index)
        {
            return m_PersistentCalls[index].target;
        }

        public void AddPersistentListener(Object target, string methodName, params object[] arguments)
        {
            m_PersistentCalls.Add(new PersistentCall { target = target, methodName = methodName, arguments = arguments });
        }

        protected void Add(Delegate call)
        {
            m_Calls.Add(call);
        }

        protected void Remove(Delegate call)
        {
            m_Calls.RemoveAll(c => c.Equals(call));
        }

        // Runs the persistent calls, then hands back the runtime listeners as they were when the event began.
        protected Delegate[] InvokePersistent(params object[] eventArgs)
        {
            Delegate[] calls = m_Calls.ToArray();
            foreach (PersistentCall call in m_PersistentCalls.ToArray())
            {
                if (call.target == null)
                {
                    continue;
                }
                // Unity fixes each persistent call's argument mode in the editor; this stub passes
                // the stored arguments, else the event's, and falls back to a parameterless method
                // of that name.
                object[] args = call.arguments.Length > 0 ? call.arguments : eventArgs;
                MethodInfo method = EngineLoop.FindMethod(call.target.GetType(), call.methodName, args.Length, args);
                if (method == null)
                {
                    args = new object[0];
                    method = EngineLoop.FindMethod(call.target.GetType(), call.methodName, 0);
                }
                // Unity drops a persistent call whose method cannot be found; this stub throws
                // instead.
                if (method == null)
                {
                    throw new MissingMethodException(call.target.GetType().Name, call.methodName);
                }
                try
                {
                    method.Invoke(call.target, args);
                }
                catch (TargetInvocationException e)
                {
                    ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
            }
            return calls;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call)
        {
            Add(call);
        }

        public void RemoveListener(UnityAction call)
        {
            Remove(call);
        }

        public void Invoke()
        {
            foreach (UnityAction call in InvokePersistent())
            {
                call();
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call)
        {
            Add(call);
        }

        public void RemoveListener(UnityAction<T0> call)
        {
            Remove(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in InvokePersistent(arg0))
            {
                call(arg0);
            }
        }
    }
}
