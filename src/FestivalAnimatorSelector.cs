/*
 * On every enable in festival mode, switches the Animator to its festival state, makes the listed
 * cutscenes unskippable and flags the player as unplayable.
 */
using UnityEngine;

public class FestivalAnimatorSelector : MonoBehaviour
{
    public IngameCutscene[] toDisableSkip;

    void OnEnable()
    {
        if(GameDataHelper.i.isFestival)
        {
            GetComponent<Animator>().SetBool("IsFestival", true);

            foreach (var item in toDisableSkip)
            {
                item.DisableSkippableCondition();
            }
            MadMulletCopTM.FlagPlayerIsPlayable(false);
        }
    }
}
