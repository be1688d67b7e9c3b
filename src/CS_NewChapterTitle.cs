/*
 * Asks the player to show the new chapter title whenever this object is enabled.
 */
using UnityEngine;

public class CS_NewChapterTitle : CS_Base
{
    public override void Boot()
    {
        base.Boot();
    }

    private void OnEnable()
    {
        MainPlayer.instance.ShowNewChapterTitle();
    }
}
