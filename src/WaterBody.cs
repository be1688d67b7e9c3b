/*
 * Tells characters when they enter or leave this water volume, but only if the player owns the
 * ScubaDiving upgrade. Start makes the collider a trigger in that case and a solid collider
 * otherwise, and the enter and exit callbacks only fire for triggers.
 */
using UnityEngine;

public class WaterBody : MonoBehaviour
{
    public Collider collider;
    private void OnTriggerEnter(Collider other)
    {
        Debug.Log("ENTERED WATER COLLIDER: " + other);
        CharacterZero chara = other.GetComponent<CharacterZero>();
        if (chara)
        {
            chara.EnterOnWater(true, this);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        Debug.Log("EXIT WATER COLLIDER: " + other);

        CharacterZero chara = other.GetComponent<CharacterZero>();
        if (chara)
        {
            chara.EnterOnWater(false, this);
        }
    }
    void Start()
    {
        if (!collider)
        {
            collider = GetComponent<Collider>();
        }
        collider.isTrigger = PlayerDataHelper.instance.HasGeneralUpgrade(HeroUpgradeGeneral.HeroUpgradeType.ScubaDiving);
    }
}
