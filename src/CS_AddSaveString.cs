/*
 * Writes one key and value string into the current save data when enabled, optionally saves the
 * game, then deactivates itself.
 */
using UnityEngine;

public class CS_AddSaveString : MonoBehaviour
{

    public string key = "";
    public string value = "";

    public bool saveTheGame;

    void OnEnable()
    {
        CurrentSaveData.AddString(key, value);

        if(saveTheGame)
        {
            MadMulletCopTM.SaveCurrentGame();
        }

        gameObject.SetActive(false);
    }

}
