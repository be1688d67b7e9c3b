// Stand-in for FMOD's Unity integration (FMODUnity): the runtime manager, event references and the listener and
// emitter components; events are found by path and nothing sounds.
using System;
using System.Collections.Generic;
using FMOD.Studio;
using UnityEngine;

namespace FMODUnity
{
    [Serializable]
    public struct EventReference
    {
        public string Path;

        public bool IsNull
        {
            get { return string.IsNullOrEmpty(Path); }
        }

        public override string ToString()
        {
            return Path;
        }
    }

    public class RuntimeManager : MonoBehaviour
    {
        static readonly Dictionary<string, EventDescription> descriptions = new Dictionary<string, EventDescription>();
        internal static readonly List<string> played = new List<string>();
        private static bool isQuitting;

        /// <summary>
        /// An empty handle here, unlike FMOD for Unity, which returns the running Studio system.
        /// </summary>
        public static FMOD.Studio.System StudioSystem
        {
            get { return default(FMOD.Studio.System); }
        }

        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Hook()
        {
            EngineLoop.onReset += () =>
            {
                descriptions.Clear();
                played.Clear();
                isQuitting = false;
            };
        }

        static EventDescription GetEventDescription(string path)
        {
            EventDescription description;
            if (string.IsNullOrEmpty(path))
            {
                return default(EventDescription);
            }
            // Any non-empty path is registered as an event here, where FMOD for Unity throws
            // EventNotFoundException for an unknown one.
            if (!descriptions.TryGetValue(path, out description))
            {
                description = new EventDescription(FMOD.Handles.Add(path));
                descriptions[path] = description;
            }
            return description;
        }

        public static EventDescription GetEventDescription(EventReference eventReference)
        {
            return GetEventDescription(eventReference.Path);
        }

        public static EventInstance CreateInstance(EventReference eventReference)
        {
            return CreateInstance(eventReference.Path);
        }

        public static EventInstance CreateInstance(string path)
        {
            return GetEventDescription(path).Create();
        }

        /// <summary>
        /// The position is ignored here, whereas FMOD for Unity places the one-shot there in 3D.
        /// </summary>
        public static void PlayOneShot(EventReference eventReference, Vector3 position = new Vector3())
        {
            PlayOneShot(eventReference.Path);
        }

        public static void PlayOneShotAttached(EventReference eventReference, GameObject gameObject)
        {
            PlayOneShot(eventReference.Path);
        }

        public static void PlayOneShotAttached(string path, GameObject gameObject)
        {
            PlayOneShot(path);
        }

        public static void PlayOneShot(string path, Vector3 position = new Vector3())
        {
            EventInstance instance = CreateInstance(path);
            instance.start();
            instance.release();
        }

        public static void AttachInstanceToGameObject(EventInstance instance, Transform transform)
        {
        }
    }

    public class StudioListener : MonoBehaviour
    {
    }

    public class StudioEventEmitter : MonoBehaviour
    {
    }
}
