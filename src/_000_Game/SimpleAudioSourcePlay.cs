/*
 * Plays an AudioSource whose volume follows the global volume. The inspector volume is saved in
 * Awake and scaled by AudioManager's GlobalVolume on enable and on each GlobalVolume event while
 * enabled.
 */
using UnityEngine;

namespace _000_Game
{
    public class SimpleAudioSourcePlay : MonoBehaviour
    {
        AudioSource _audioSource;
        float _originalVolume;

        private void Awake()
        {
            _audioSource = GetComponent<AudioSource>();
            // Saved once so that each change scales the base value, not the last result: 0.8 at
            // global 0.5 gives 0.4, and returns to 0.8 at global 1.
            _originalVolume = _audioSource.volume;
        }

        private void OnEnable()
        {
            EventManager.StartListening("GlobalVolume", ChangeVolume);
            ChangeVolume();
        }

        private void OnDisable()
        {
            EventManager.StopListening("GlobalVolume", ChangeVolume);
        }

        private void ChangeVolume()
        {
            _audioSource.volume = _originalVolume * AudioManager.instance.GlobalVolume;
        }

        public void Play()
        {
            _audioSource.Play();
        }
    }
}
