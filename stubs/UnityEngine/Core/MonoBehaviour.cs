// Stand-in for Unity's MonoBehaviour (UnityEngine): the lifecycle messages are sent by EngineLoop; here are
// coroutines and Invoke.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal static readonly List<(MonoBehaviour owner, string name, double time, int frame)> invokes = new List<(MonoBehaviour, string, double, int)>();

        public static void print(object message)
        {
            Debug.Log(message);
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Coroutine.Start(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo method = EngineLoop.FindMethod(GetType(), methodName, 0);
            if (method == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            return Coroutine.Start(this, (IEnumerator)method.Invoke(this, null), methodName);
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null && routine.owner == this)
            {
                routine.done = true;
            }
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in Coroutine.running)
            {
                if (c.owner == this && c.methodName == methodName)
                {
                    c.done = true;
                }
            }
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in Coroutine.running)
            {
                if (c.owner == this)
                {
                    c.done = true;
                }
            }
        }

        public void Invoke(string methodName, float time)
        {
            invokes.Add((this, methodName, Time.now + time, Time.frameCount));
        }

        internal static void RunInvokes()
        {
            foreach (var call in invokes.ToArray())
            {
                if (call.owner.destroyed)
                {
                    invokes.Remove(call);
                }
                else if (call.time <= Time.now && call.frame < Time.frameCount)
                {
                    invokes.Remove(call);
                    MethodInfo method = EngineLoop.FindMethod(call.owner.GetType(), call.name, 0);
                    if (method == null)
                    {
                        Debug.LogError("Trying to Invoke method: " + call.owner.GetType().Name + "." + call.name + " couldn't be called.");
                    }
                    else
                    {
                        EngineLoop.Call(call.owner, method, null);
                    }
                }
            }
        }
    }
}
