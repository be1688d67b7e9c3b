/*
 * Deactivates itself on enable while leisure mode is active.
 */
using UnityEngine;

public class DisableOnLeisureMode : MonoBehaviour
{
    private void OnEnable()
    {
        if (MadMulletCopTM.IsLeisureMode())
        {
            gameObject.SetActive(false);
        }
    }
}
