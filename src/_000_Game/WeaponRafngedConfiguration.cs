/*
 * Lists the hit behaviours for thrown objects and defines a serializable audio entry that pairs an
 * identifier with a clip and its volume.
 */
using UnityEngine;

namespace _000_Game
{
    public enum ThrowHitOptionsEnum
    {
        Passthrough, Bounce, Explode
    }

    [System.Serializable]
    public struct WeaponAudioClips
    {
        public string identifier;
        public AudioClip clip;
        public float volume;
    }
}
