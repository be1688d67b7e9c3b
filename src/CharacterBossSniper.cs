/*
 * Ends the sniper boss battle on its first attack, its first damage or a ForceEndOfBattle call,
 * whichever comes first. CallForEndOfBattle runs its effects once, guarded by triggeredEnd. After
 * 0.3 s, LateCutsceneEnter fires OnEndOfBattle and deactivates the boss.
 */
using UnityEngine;
using UnityEngine.Events;

public class CharacterBossSniper : CharacterArmedShooter
{
    public UnityEvent OnEndOfBattle;

    private bool triggeredEnd;

    internal override void Attack(CharacterBasic currentTarget, bool triggerDown)
    {
        base.Attack(currentTarget, triggerDown);
        CallForEndOfBattle();
    }

    public override void AwakeChar()
    {
        base.AwakeChar();
    }

    /// <summary>
    /// Damage is never applied; any hit only ends the battle and reports false.
    /// </summary>
    public override bool DoDamage(float damageValue, Vector3 contactPoint, DamageType damageType, Vector3 hitDirection, CharacterZero attacker)
    {
        CallForEndOfBattle();
        return false;
    }

    public void ForceEndOfBattle()
    {
        CallForEndOfBattle();
    }

    private void CallForEndOfBattle()
    {
        if (!triggeredEnd)
        {
            triggeredEnd = true;
            InGameHud.instance.bossLifeBar.DBB();
            // The cutscene starts 0.3 s later, after the final-blow screen effect and shake below
            // have begun.
            Invoke("LateCutsceneEnter", 0.3f);
            _000_Game.PlayerBloodOnScreen.I.NewFinalBlow();
            PlayerCameraControl.AddScreenShake(2.2f);
            MainPlayer.instance.AssignDeathHolder(null);
            MainPlayer.instance.ResetFmodParams(true);
        }
    }

    public void LateCutsceneEnter()
    {
        if (OnEndOfBattle != null)
        {
            OnEndOfBattle.Invoke();
        }
        base.gameObject.SetActive(false);
        _000_Game.PlayerBloodOnScreen.I.ResetFinalBlow();
    }
}
