// Stand-in for Unity's coroutines and yield instructions (UnityEngine): the first step runs inside StartCoroutine,
// the rest are resumed by EngineLoop after Update (or at the end of the frame).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal static readonly List<Coroutine> running = new List<Coroutine>();
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal readonly string methodName;
        internal bool done;
        Coroutine waitingFor, waiter;
        AsyncOperation operation;
        double until;
        int frame;
        bool endOfFrame;

        Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            this.owner = owner;
            this.routine = routine;
            this.methodName = methodName;
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(owner, routine, methodName);
            running.Add(c);
            c.Run();
            return c;
        }

        void Run()
        {
            while (!done)
            {
                bool more;
                try
                {
                    more = routine.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    more = false;
                }
                if (done)
                {
                    return;
                }
                if (!more)
                {
                    done = true;
                    Coroutine w = waiter;
                    if (w != null && w.waitingFor == this)
                    {
                        w.waitingFor = null;
                        w.Run();
                    }
                    return;
                }
                if (!Wait(routine.Current))
                {
                    return;
                }
            }
        }

        bool Wait(object value)
        {
            frame = Time.frameCount;
            until = 0;
            endOfFrame = false;
            operation = null;
            if (value is IEnumerator nested)
            {
                value = owner.StartCoroutine(nested);
            }
            switch (value)
            {
                case Coroutine c:
                    if (c.done)
                    {
                        return true;
                    }
                    waitingFor = c;
                    c.waiter = this;
                    break;
                case WaitForSeconds w:
                    until = Time.now + w.seconds;
                    break;
                case WaitForEndOfFrame _:
                    endOfFrame = true;
                    break;
                case AsyncOperation op:
                    operation = op;
                    break;
            }
            return false;
        }

        internal static void Resume(bool endOfFramePhase)
        {
            foreach (Coroutine c in running.ToArray())
            {
                if (!c.done && c.waitingFor == null && c.endOfFrame == endOfFramePhase
                    && (endOfFramePhase || c.frame < Time.frameCount && Time.now >= c.until && (c.operation == null || c.operation.isDone)))
                {
                    c.Run();
                }
            }
            running.RemoveAll(c => c.done);
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public class AsyncOperation : YieldInstruction
    {
        internal Action activate;

        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }
}
