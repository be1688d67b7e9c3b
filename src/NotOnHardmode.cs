/*
 * Destroys its game object if MadMulletCopTM.IsMaxAllowedDifficulty(maxDifficultyAllowed) is true.
 * The check runs once, on the first frame the main player exists and StreamerScreen reports no
 * restart. After that single decision the component disables itself.
 */
using UnityEngine;

public class NotOnHardmode : MonoBehaviour
{

    public MadMulletCopTM.GameDifficulty maxDifficultyAllowed = MadMulletCopTM.GameDifficulty.OhMyGoshi;

    private void Update()
    {
        CheckViability();
        if(!checkNeeded)
        {
            this.enabled =false;
        }
    }

    private bool checkNeeded=true;
    private void CheckViability()
    {
        if (checkNeeded && IsAvailableToDifficultDecisions())
        {
            checkNeeded=false;
            if (MadMulletCopTM.IsMaxAllowedDifficulty(maxDifficultyAllowed))
            {
                Destroy(this.gameObject);
            }
        }
    }

    public static bool IsAvailableToDifficultDecisions()
    {
        return MainPlayer.instance && StreamerScreen.IsNotOnRestart();
    }
}
