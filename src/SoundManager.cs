/*
 * Holds the menu clips and a shared instance with its AudioSource; a static helper plays a
 * one-shot clip at a world position.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {
	public AudioClip menuConfirm;
	public AudioClip menuSelect;
	public AudioClip menuCancel;

    public static SoundManager instance;

    public AudioSource audioSource;
    // Use this for initialization
    void Awake () {
        // Only the first copy registers; later ones keep running but leave instance and their own
        // audioSource unset.
        if (instance == null)
        {
            instance = this;
            audioSource = GetComponent<AudioSource>();
        }
        
    }

    public float menuSoundsVolume = 0.5f;


    internal static void PlaySoundAt(AudioClip clip, Vector3 position, float volume = 1)
    {
        AudioSource.PlayClipAtPoint(clip, position, volume);
    }

    public static void PlayMenuSound(int i)
	{
	}
}
