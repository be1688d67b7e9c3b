// Stand-in for Steamworks.NET's SteamAPI, CallResult<T> and Callback<T> (Steamworks): a local Steam client;
// call results are queued by the calls and delivered by RunCallbacks.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Steamworks
{
    public static class SteamAPI
    {
        static ulong lastCall;
        static readonly Queue<KeyValuePair<ulong, object>> results = new Queue<KeyValuePair<ulong, object>>();
        internal static readonly Dictionary<ulong, Action<object>> awaiting = new Dictionary<ulong, Action<object>>();

        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Hook()
        {
            EngineLoop.onReset += () =>
            {
                results.Clear();
                awaiting.Clear();
                SteamUserStats.Clear();
                SteamFriends.names.Clear();
                SteamManager.s_instance = null;
                SteamManager.fakeSteamInit = false;
            };
        }

        public static bool Init()
        {
            // Always succeeds here, while Steamworks returns false when no Steam client is
            // running.
            return true;
        }

        public static void RunCallbacks()
        {
            for (int n = results.Count; n > 0; n--)
            {
                var r = results.Dequeue();
                if (awaiting.Remove(r.Key, out var deliver))
                {
                    deliver(r.Value);
                }
            }
        }

        internal static SteamAPICall_t Queue(object result)
        {
            results.Enqueue(new KeyValuePair<ulong, object>(++lastCall, result));
            return new SteamAPICall_t(lastCall);
        }
    }

    public sealed class CallResult<T>
    {
        public delegate void APIDispatchDelegate(T param, bool bIOFailure);

        APIDispatchDelegate m_Func;
        ulong m_hAPICall;

        public CallResult(APIDispatchDelegate func = null)
        {
            m_Func = func;
        }

        public static CallResult<T> Create(APIDispatchDelegate func = null)
        {
            return new CallResult<T>(func);
        }

        public void Set(SteamAPICall_t hAPICall, APIDispatchDelegate func = null)
        {
            if (func != null)
            {
                m_Func = func;
            }
            SteamAPI.awaiting.Remove(m_hAPICall);
            m_hAPICall = hAPICall.m_SteamAPICall;
            // The IO-failure flag is always false here, while Steamworks passes true when the call
            // failed.
            SteamAPI.awaiting[m_hAPICall] = result => m_Func?.Invoke((T)result, false);
        }
    }

    public sealed class Callback<T>
    {
        public delegate void DispatchDelegate(T param);

        readonly DispatchDelegate m_Func;

        Callback(DispatchDelegate func)
        {
            m_Func = func;
        }

        /// <summary>
        /// The delegate is kept but never called in this stub, while Steamworks.NET calls it each
        /// time Steam posts that callback.
        /// </summary>
        public static Callback<T> Create(DispatchDelegate func)
        {
            return new Callback<T>(func);
        }
    }
}
