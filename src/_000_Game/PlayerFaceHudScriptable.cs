/*
 * HUD face sprite asset whose OnValidate resets identifier to the asset's name on every inspector
 * change.
 */
using UnityEngine;

namespace _000_Game
{
    [CreateAssetMenu(fileName = "New Player Face", menuName = "HUD/Player Face", order = 0)]
    public class PlayerFaceHudScriptable : ScriptableObject
    {
        public string identifier;
        public Sprite[] arrFaces;
        
        private void OnValidate()
        {
            identifier = name;
        }
    }
}
