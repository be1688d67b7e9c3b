/*
 * Each time it is enabled, it shows either the standard or the endless results window, depending
 * on the game mode.
 */
using UnityEngine;

public class DeathResultsSelector : MonoBehaviour
{
    public GameObject standardWindow;
    public GameObject endlessWindow;

    void OnEnable()
    {
        standardWindow.SetActive(!MadMulletCopTM.IsEndlessGame());
        endlessWindow.SetActive(MadMulletCopTM.IsEndlessGame());
    }
}
