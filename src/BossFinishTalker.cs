/*
 * After boss defeat, plays quotesToSay in order through a sound helper, pausing while a line is
 * speaking. Start hooks the listeners. OnFinishHim activates only once, because bulok stays set.
 * The first quote comes after 5 seconds of silence, and each later one after 3 more seconds once
 * the previous line ends. OnFinishedForGood frees the helper and stops.
 */
using FMODUnity;
using UnityEngine;
using UnityEngine.Events;

public class BossFinishTalker : MonoBehaviour
{
    float interv = 5;
    MyFmodSoundHelper soundBox;
    public EventReference[] quotesToSay;
    public EventReference damageEvent;
    bool active;
    int quoteIndex;
    bool bulok;
    void Start()
    {
        CharacterBossBase characterBoss = GetComponent<CharacterBossBase>();
        characterBoss.onBossDefeat.AddListener(OnFinishHim);
        characterBoss.onBossFinalKick.AddListener(OnFinishedForGood);
        characterBoss.onBossDamageGeneral.AddListener(OnDamage);
        soundBox = new MyFmodSoundHelper(transform);
    }

    void OnDamage()
    {
    }

    void OnFinishHim()
    {
        if(bulok) return;
        active = true;
        bulok = true;
    }

    void Update()
    {
        if(active)
        {
            // The countdown only runs while nothing is speaking, so long lines delay the next one.
            if(!soundBox.IsSoundSpeaking()) interv -= Time.deltaTime;
            if(interv < 0)
            {
                if(quoteIndex < quotesToSay.Length)
                {
                    soundBox.PlaySound(quotesToSay[quoteIndex]);
                    interv = 3;
                    quoteIndex ++;
                    return;
                }

                // After the last quote the talker goes idle, and bulok keeps it from starting
                // again.
                active = false;
            }
        }
    }

    void OnFinishedForGood()
    {
        if(soundBox != null) 
        {
            soundBox.Destroy();
            soundBox = null;
        }
        active = false;
    }
}
