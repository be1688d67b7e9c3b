/*
 * Runs a timed highlight sequence from Update: with under one second left it fires Highlighted,
 * plays the loop sound and fades canvasGroup in; at zero it shows whiteThing, then 0.125 s later
 * fires Normal.
 */
using UnityEngine;

public class AniHelpHurry {
    public Animator a;
    /// <summary>
    /// -1 waiting, 0 fading in, 1 shown, 2 finished; each state is entered once.
    /// </summary>
    public int st = -1;
    public float timer;

    public void ShowHigh() {
        a.SetTrigger("Highlighted");
    }

    internal void Update(Transform trans) {
        timer -= Time.deltaTime;
        if (st == -1 && timer<1f) {
            ShowHigh();
            st = 0;
            trans.GetComponent<MyFmodAudioLoop>().PlaySound();
        }
        if (timer<= 0) {
            if (st == 0) { st = 1; canvasGroup.alpha = 1;timer += 0.125f; whiteThing.SetActive(true); return; }
            if (st == 1) { st = 2;a.SetTrigger("Normal"); return; }
            return;
        }

        if (st == 0 && timer < 1) {
            canvasGroup.alpha = 1-timer;
        };


    }

    internal CanvasGroup canvasGroup;
    internal GameObject whiteThing;
} 
