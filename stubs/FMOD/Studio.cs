// Stand-in for the FMOD Studio API (namespace FMOD.Studio): event instances keep their parameters, volume, paused and
// playback state; no bank is loaded, so every event is empty and a started instance ends at the next update. Each start
// prints one line with the event's path.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FMOD.Studio
{
    public enum STOP_MODE
    {
        ALLOWFADEOUT,
        IMMEDIATE
    }

    /// <summary>
    /// Only two states here; FMOD also has SUSTAINING, STARTING and STOPPING, so STOPPED has
    /// another value there.
    /// </summary>
    public enum PLAYBACK_STATE
    {
        PLAYING,
        STOPPED
    }

    [Flags]
    public enum EVENT_CALLBACK_TYPE : uint
    {
        STARTED = 0x8,
        STOPPED = 0x20,
        CREATE_PROGRAMMER_SOUND = 0x80,
        TIMELINE_MARKER = 0x800,
        TIMELINE_BEAT = 0x1000,
        SOUND_PLAYED = 0x2000
    }

    public delegate RESULT EVENT_CALLBACK(EVENT_CALLBACK_TYPE type, IntPtr _event, IntPtr parameters);

    public struct TIMELINE_MARKER_PROPERTIES
    {
        public StringWrapper name;
    }

    public struct TIMELINE_BEAT_PROPERTIES
    {
        public int bar;
    }

    public struct PARAMETER_ID
    {
        public uint data1;
    }

    public struct PARAMETER_DESCRIPTION
    {
        public PARAMETER_ID id;
    }

    internal class EventState
    {
        static readonly List<string> parameterNames = new List<string>();

        public readonly IntPtr handle, description;
        public readonly Dictionary<string, float> parameters = new Dictionary<string, float>();
        public PLAYBACK_STATE state = PLAYBACK_STATE.STOPPED;
        public bool paused, released;
        public float volume = 1f;
        public IntPtr userData;
        public EVENT_CALLBACK callback;
        public EVENT_CALLBACK_TYPE callbackMask;

        public EventState(IntPtr description)
        {
            this.description = description;
            handle = Handles.Add(this);
        }

        public static PARAMETER_ID Id(string name)
        {
            if (!parameterNames.Contains(name))
            {
                parameterNames.Add(name);
            }
            return new PARAMETER_ID { data1 = (uint)parameterNames.IndexOf(name) + 1 };
        }

        public static string Name(PARAMETER_ID id)
        {
            return id.data1 >= 1 && id.data1 <= parameterNames.Count ? parameterNames[(int)id.data1 - 1] : null;
        }

        /// <summary>
        /// Only STARTED and STOPPED are ever fired here, with a zero parameters pointer; FMOD also
        /// raises timeline, programmer-sound and sound-played callbacks.
        /// </summary>
        public void Fire(EVENT_CALLBACK_TYPE type)
        {
            if (callback != null && (callbackMask & type) != 0)
            {
                callback(type, handle, IntPtr.Zero);
            }
        }

        public void Stop()
        {
            if (state == PLAYBACK_STATE.PLAYING)
            {
                state = PLAYBACK_STATE.STOPPED;
                Fire(EVENT_CALLBACK_TYPE.STOPPED);
            }
            if (released)
            {
                Handles.Remove(handle);
            }
        }

        [global::System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Hook()
        {
            EngineLoop.afterUpdate += Update;
            EngineLoop.onReset += Handles.Clear;
        }

        static void Update()
        {
            foreach (EventState instance in Handles.All<EventState>())
            {
                if (!instance.paused)
                {
                    instance.Stop();
                }
            }
        }
    }

    public struct EventInstance
    {
        internal IntPtr handle;

        public EventInstance(IntPtr ptr)
        {
            handle = ptr;
        }

        EventState State
        {
            get { return Handles.Get<EventState>(handle); }
        }

        static RESULT Result(object state)
        {
            return state != null ? RESULT.OK : RESULT.ERR_INVALID_HANDLE;
        }

        RESULT Do(Action<EventState> action)
        {
            EventState state = State;
            if (state != null)
            {
                action(state);
            }
            return Result(state);
        }

        public RESULT start()
        {
            // The state turns PLAYING and STARTED fires inside start itself, whereas FMOD starts
            // the event on its next update and reports STARTING until then.
            return Do(s =>
            {
                s.state = PLAYBACK_STATE.PLAYING;
                string path = Handles.Get<string>(s.description);
                FMODUnity.RuntimeManager.played.Add(path);
                Debug.Log("FMOD start " + path);
                s.Fire(EVENT_CALLBACK_TYPE.STARTED);
            });
        }

        public RESULT stop(STOP_MODE mode)
        {
            // The mode is ignored and the instance stops at once, where FMOD lets ALLOWFADEOUT
            // play its fades out first.
            return Do(s => s.Stop());
        }

        public RESULT release()
        {
            return Do(s =>
            {
                s.released = true;
                if (s.state == PLAYBACK_STATE.STOPPED)
                {
                    s.Stop();
                }
            });
        }

        public RESULT getPlaybackState(out PLAYBACK_STATE state)
        {
            EventState s = State;
            state = s != null ? s.state : PLAYBACK_STATE.STOPPED;
            return Result(s);
        }

        public RESULT setPaused(bool paused)
        {
            return Do(s => s.paused = paused);
        }

        public RESULT setVolume(float volume)
        {
            return Do(s => s.volume = volume);
        }

        /// <summary>
        /// Any name is stored, and an unset name reads back as 0 with OK; FMOD returns an error for
        /// a parameter the event does not define.
        /// </summary>
        public RESULT setParameterByName(string name, float value)
        {
            return Do(s => s.parameters[name] = value);
        }

        public RESULT getParameterByName(string name, out float value)
        {
            EventState s = State;
            value = 0f;
            if (s != null)
            {
                s.parameters.TryGetValue(name, out value);
            }
            return Result(s);
        }

        public RESULT setParameterByID(PARAMETER_ID id, float value)
        {
            string name = EventState.Name(id);
            return name == null ? RESULT.ERR_INVALID_PARAM : setParameterByName(name, value);
        }

        public RESULT getParameterByID(PARAMETER_ID id, out float value)
        {
            string name = EventState.Name(id);
            value = 0f;
            return name == null ? RESULT.ERR_INVALID_PARAM : getParameterByName(name, out value);
        }

        public RESULT getTimelinePosition(out int position)
        {
            position = 0;
            return Result(State);
        }

        public RESULT setUserData(IntPtr userdata)
        {
            return Do(s => s.userData = userdata);
        }

        public RESULT getUserData(out IntPtr userdata)
        {
            EventState s = State;
            userdata = s != null ? s.userData : IntPtr.Zero;
            return Result(s);
        }

        public RESULT setCallback(EVENT_CALLBACK callback, EVENT_CALLBACK_TYPE callbackmask)
        {
            return Do(s =>
            {
                s.callback = callback;
                s.callbackMask = callbackmask;
            });
        }

        public RESULT getDescription(out EventDescription description)
        {
            EventState s = State;
            description = new EventDescription(s != null ? s.description : IntPtr.Zero);
            return Result(s);
        }
    }

    public struct EventDescription
    {
        internal IntPtr handle;

        public EventDescription(IntPtr ptr)
        {
            handle = ptr;
        }

        bool Valid
        {
            get { return Handles.Get<string>(handle) != null; }
        }

        public RESULT getLength(out int length)
        {
            length = 0;
            return Valid ? RESULT.OK : RESULT.ERR_INVALID_HANDLE;
        }

        public RESULT getParameterDescriptionByName(string name, out PARAMETER_DESCRIPTION parameter)
        {
            parameter = new PARAMETER_DESCRIPTION { id = Valid ? EventState.Id(name) : default(PARAMETER_ID) };
            return Valid ? RESULT.OK : RESULT.ERR_INVALID_HANDLE;
        }

        internal EventInstance Create()
        {
            return Valid ? new EventInstance(new EventState(handle).handle) : default(EventInstance);
        }
    }

    public struct Bus
    {
    }

    public struct System
    {
        /// <summary>
        /// One static table serves every System value, so the default handle from RuntimeManager
        /// works and any name is accepted; FMOD requires a live system and defined global
        /// parameters.
        /// </summary>
        static readonly Dictionary<string, float> parameters = new Dictionary<string, float>();

        public RESULT setParameterByName(string name, float value)
        {
            parameters[name] = value;
            return RESULT.OK;
        }

        public RESULT getParameterByName(string name, out float value)
        {
            return parameters.TryGetValue(name, out value) ? RESULT.OK : RESULT.ERR_INVALID_PARAM;
        }

        [global::System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Hook()
        {
            EngineLoop.onReset += parameters.Clear;
        }
    }
}
