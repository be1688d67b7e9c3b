using UnityEngine;

public class CharacterZombieBoss : CharacterBossBase
{
    private EnemyControllerZombieBoss enemyController;
    public override void StartChar()
    {
        base.StartChar();
        enemyController = GetComponent<EnemyControllerZombieBoss>();


    }

    internal override void EnterOnFinishHimMode()
    {
        base.EnterOnFinishHimMode();
        GetComponent<EnemyControllerZombieBoss>().FlagFatalityMode();
    }
    public override bool HitByPlayerKick(Vector3 position, Vector3 dir, float ratio = 1, CharacterZero.DamageType damageType = DamageType.Standard)
    {
        if (!IsAlive()) return false;

        if (damageType == DamageType.FatalityKick)
        {
            return base.HitByPlayerKick(position, dir, ratio, damageType);
        }

        if (enemyController.IsOnJumpAttack())
        {
            MessageLiveSystem.ShowKickBlockedMessage(transform.position, true, this);
            MainPlayer.instance.MadeUnsuccessfulKick();
            MainPlayer.instance.MadeUnsuccessfulKick();
            return false;
        }
        
        MainPlayer.instance.MadeUnsuccessfulKick();

        return false;
    }

    internal override void FlagFatalityMade()
    {
        base.FlagFatalityMade();
        
    }
    public override void ReceivedFatalityKick(Vector3 position, Vector3 dir, float ratio = 1)
    {
        Debug.Log("zombie received fatality kick");
        base.ReceivedFatalityKick(position, dir, ratio);

        Invoke("LateKeyEquip", 0.125f);

        GameDataHelper.FlagAchievCount(39);
    }

    public void LateKeyEquip()
    {
        Debug.Log("late key equip");
        MainPlayer.instance.GetComponent<PlayerControl>().
            GetCurrentWeapon().gameObject.SetActive(false);
        MainPlayer.instance.GetComponent<PlayerControl>().EquipFlashLightAtOnce(1);
    }

    int state = -1;
    public override void UpdateChar()
    {
        base.UpdateChar();
        if(state == -1)
        {
            if(IsGrounded())
            {
                state = 0;
                PlayJumpTouchGround();
            }
        }
    }

    internal override void PlayJumpTouchGround()
    {
        base.PlayJumpTouchGround();
        Debug.Log("touch ground " + name);
    }
}
