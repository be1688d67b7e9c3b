/*
 * Half a second after each enable, equips flashlight number flashlightCode through the main
 * player's PlayerControl.
 */
using UnityEngine;

public class HatS : MonoBehaviour
{
    void OnEnable()
    {
        Invoke("L",0.5f);
    }

    public void L()
    {
       MainPlayer.instance.GetComponent<PlayerControl>().EquipFlashLightAtOnce(flashlightCode);
    }

    public int flashlightCode = 5;

}
