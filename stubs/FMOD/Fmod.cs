// Stand-in for the FMOD core API (namespace FMOD): results, strings and sounds; the stand-in loads no sound data.
using System;
using System.Collections.Generic;

namespace FMOD
{
    public enum RESULT
    {
        OK,
        ERR_INVALID_HANDLE,
        ERR_INVALID_PARAM
    }

    public enum TIMEUNIT
    {
        MS = 0x1
    }

    public struct StringWrapper
    {
        string value;

        public static implicit operator string(StringWrapper wrapper)
        {
            return wrapper.value;
        }
    }

    public struct Sound
    {
        /// <summary>
        /// The pointer is dropped here, so getName and getLength report ERR_INVALID_HANDLE with
        /// null and 0 for every Sound, unlike FMOD, where a Sound keeps its handle.
        /// </summary>
        public Sound(IntPtr ptr)
        {
        }

        public RESULT getName(out string name, int namelen)
        {
            name = null;
            return RESULT.ERR_INVALID_HANDLE;
        }

        public RESULT getLength(out uint length, TIMEUNIT lengthtype)
        {
            length = 0;
            return RESULT.ERR_INVALID_HANDLE;
        }
    }

    internal static class Handles
    {
        static readonly Dictionary<IntPtr, object> live = new Dictionary<IntPtr, object>();
        static long next;

        public static IntPtr Add(object state)
        {
            IntPtr handle = new IntPtr(++next);
            live[handle] = state;
            return handle;
        }

        public static T Get<T>(IntPtr handle) where T : class
        {
            object state;
            live.TryGetValue(handle, out state);
            return state as T;
        }

        public static void Remove(IntPtr handle)
        {
            live.Remove(handle);
        }

        public static List<T> All<T>() where T : class
        {
            List<T> all = new List<T>();
            foreach (object state in live.Values)
            {
                if (state is T)
                {
                    all.Add((T)state);
                }
            }
            return all;
        }

        public static void Clear()
        {
            live.Clear();
        }
    }
}
