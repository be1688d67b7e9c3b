/*
 * Closes itself whenever gameplay is running unpaused; otherwise runs the base window update.
 */
using UnityEngine;
using UnityEngine.UI;

public class WindowHowToPlay : BaseWindowUI
{
    public override void Update()
    {
        if(MadMulletCopTM.instance.OnGameMode() && !MadMulletCopTM.IsGamePaused())
        {
            this.gameObject.SetActive(false);
            return;
        }
        base.Update();
    }
}
