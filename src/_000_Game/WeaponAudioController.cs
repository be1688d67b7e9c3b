/*
 * Plays named weapon sounds on one AudioSource. Awake maps each identifier to its index in
 * arrClips. Play looks the name up, swaps in that clip, sets its volume scaled by the global
 * volume, and plays it from the start.
 */
using System.Collections.Generic;
using UnityEngine;

namespace _000_Game
{
    [RequireComponent(typeof(AudioSource))]
    public class WeaponAudioController : MonoBehaviour
    {
        [SerializeField] WeaponAudioClips[] arrClips;
        Dictionary<string, int> _dicClips;
        AudioSource _audioSource;

        private void Awake()
        {
            _audioSource = GetComponent<AudioSource>();
            _dicClips = new Dictionary<string, int>();
            for (var i = 0; i < arrClips.Length; i++)
            {
                // Entries without a clip are skipped, so their names play nothing. A repeated
                // identifier makes Dictionary.Add throw.
                if (!arrClips[i].clip) continue;
                _dicClips.Add(arrClips[i].identifier, i);
            }
        }

        public void Play(string s)
        {
            // Unknown names are ignored silently.
            if (!_dicClips.ContainsKey(s)) return;
            var clip = arrClips[_dicClips[s]].clip;
            if (_audioSource.clip != clip) _audioSource.clip = clip;

            var v = arrClips[_dicClips[s]].volume * AudioManager.instance.GlobalVolume;
            
            if (_audioSource.volume != v) _audioSource.volume = v;
            // Play restarts the source, cutting off any weapon sound still playing on it.
            _audioSource.Play();
        }

        public void PlayShot()
        {
            Play("Shot");
        }

        public void PlayPickUp()
        {
            Play("PickUp");
        }

        public void PlayReload()
        {
            Play("Reload");
        }
    }
}
