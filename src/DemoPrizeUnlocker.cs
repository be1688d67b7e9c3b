/*
 * Each time it is enabled, it shows every prize only when the saved integer under its key is above
 * zero.
 */
using UnityEngine;

public class DemoPrizeUnlocker : MonoBehaviour
{
    public GameObject[] prizeToUnlock;

    void OnEnable()
    {
        foreach (var item in prizeToUnlock)
        {
            item.SetActive(pan.PlayerPrefs.GetInt("GOSHI_ZEROED", 0 ) > 0);
        }
    }
}
