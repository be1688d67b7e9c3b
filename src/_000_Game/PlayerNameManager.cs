/*
 * Keeps the player's name on a static instance set in Awake, and asks PlayerAvatarManager.instance
 * to refresh whenever the name changes.
 */
using UnityEngine;

namespace _000_Game
{
    public class PlayerNameManager : MonoBehaviour
    {
        public static PlayerNameManager instance;
        [SerializeField] private string playerName;
        
        private void Awake()
        {
            instance = this;
        }

        public void SetPlayerName(string n)
        {
            playerName = n;
            PlayerAvatarManager.instance.UpdateAvatarInfos();
        }
        
        public string GetPlayerName()
        {
            return playerName;
        }
    }
}
