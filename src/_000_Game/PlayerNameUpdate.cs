/*
 * Writes PlayerNameManager's player name into this TextMeshPro text when refreshed.
 */
using _000_Game.Interface;
using TMPro;
using UnityEngine;

namespace _000_Game
{
    [RequireComponent(typeof(OnPlayerUpdate))]
    public class PlayerNameUpdate : MonoBehaviour, IUpdatePlayerAvatar
    {
        public void OnUpdateThis()
        {
            GetComponent<TMP_Text>().text =  PlayerNameManager.instance.GetPlayerName();
        }
    }
}
