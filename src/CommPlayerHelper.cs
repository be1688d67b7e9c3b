using UnityEngine;
using UnityEngine.Events;

public class CommPlayerHelper : MonoBehaviour
{
    public UnityEvent[] events;

    public void PlayEvent(int index)
    {
        events[index].Invoke();
    }

    public void SetPlayerTrigger(bool triggerDown)
    {
        MainPlayer.instance.SetPlayerAttack(triggerDown);
    }

    public void SetPlayerAttack()
    {
        MainPlayer.instance.SetPlayerAttack(true);
        Invoke("SetPlayerTriggerUp", 0.1f);
    }

    public void DoAttackCommand()
    {
        SetPlayerAttack();
    }

    public void SetPlayerTriggerDown()
    {
        SetPlayerTrigger(true);
    }

    public void SetPlayerTriggerUp()
    {
        SetPlayerTrigger(false);
    }

    public void DrinkSoda()
    {
        MainPlayer.instance.ForceDrinkSodaAnimation();
    }

    public void CatchSword()
    {
        MainPlayer.instance.GetComponent<PlayerControl>().EquipWeaponWithSlowPickup(0, true);
        catchSwordFlag = true;
    }

    bool catchSwordFlag;

    public void ThrowSword()
    {
        (MainPlayer.instance.GetCurrentWeapon() as WeaponMelee).FakeThrowBoomerang();
    }

    public void CatchSwordAnimation()
    {
        (MainPlayer.instance.GetCurrentWeapon() as WeaponMelee).CatchBoomerang();
    }

    private void Update()
    {
        if(catchSwordFlag)
        {
            if (MainPlayer.instance.IsWeaponLoadedAndActive())
            {
                (MainPlayer.instance.GetCurrentWeapon() as WeaponMelee).CatchBoomerang();
                catchSwordFlag = false;
                Invoke("AfterSwordRetriev", 1f);
            }
        }
    }

    public UnityEvent afterSwordRetriev;
    public void AfterSwordRetriev()
    {
        afterSwordRetriev.Invoke();
    }
}
