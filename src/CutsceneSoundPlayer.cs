using UnityEngine;

public class CutsceneSoundPlayer : MonoBehaviour
{
    public MyFmodSoudData cutsceneSound;
    public bool stopMusicOnEnable;

    private void OnEnable()
    {
        if (stopMusicOnEnable)
        {
            MusicPlayer.instance.StopCurrentMusic();
        }
        cutsceneSound.PlayLoop();
        playing = true;
    }

    bool playing;
    private void Update()
    {
        if (playing)
        {
            if (MadMulletCopTM.IsGamePaused())
            {
                playing = false;
                cutsceneSound.Pause(true);
            }
        }
        else
        {
            if (!MadMulletCopTM.IsGamePaused())
            {
                playing = true;
                cutsceneSound.Pause(false);
            }
        }
    }

    private void OnDisable()
    {
        cutsceneSound.StopLoop();
        playing = false;
    }
}
