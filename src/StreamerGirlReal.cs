/*
 * Keeps a static reference to the most recently woken instance. FlagLaugh swaps its animation pack
 * between 0 and 1 only when the flag changes, and is ignored before any Awake.
 */
using UnityEngine;

public class StreamerGirlReal : MonoBehaviour
{
    private static StreamerGirlReal gurl;
    private AnimatedSpriteRenderer ani;
    private void Awake() {
        gurl = this;
        ani = GetComponent<AnimatedSpriteRenderer>();
    }

    private int stat=0;

    public static void FlagLaugh(bool laughing) {
        int stat = laughing? 1 : 0;
        if(!gurl) 
            return;

        if(stat != gurl.stat) {
            gurl.ani.ChangePack(stat);
            gurl.stat = stat;
        }
    }
}
