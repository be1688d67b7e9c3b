/*
 * Marks the player as not playable while this object is enabled and playable again when it is
 * disabled.
 */
using UnityEngine;

public class PopupCompanion : MonoBehaviour
{
    private void OnEnable()
    {
        MadMulletCopTM.FlagPlayerIsPlayable(playerIsPlayable: false);
    }

    private void OnDisable()
    {
        MadMulletCopTM.FlagPlayerIsPlayable(playerIsPlayable: true);
    }
}
