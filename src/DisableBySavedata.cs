/*
 * Deactivates itself on enable when the save data holds a non-empty string under saveKey.
 */
using UnityEngine;

public class DisableBySavedata : MonoBehaviour
{
    public string saveKey = "TUT_COMPLETE";

    private void OnEnable()
    {
        if (CurrentSaveData.GetString(saveKey, "") != "")
        {
            gameObject.SetActive(false);
        }
    }
}
