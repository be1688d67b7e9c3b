/*
 * Each time the inspector validates this component, every active SaveHudConfigs in the loaded
 * scenes has Show called with the showOriginal flag.
 */
using UnityEngine;

namespace _000_Game
{
    public class HudEditorControllerPlayer : MonoBehaviour
    {
        [SerializeField] private bool showOriginal;
        
        private void OnValidate()
        {
            SaveHudConfigs[] ar = FindObjectsOfType<SaveHudConfigs>();
            
            foreach (SaveHudConfigs script in ar)
            {
                script.Show(showOriginal);
            }
        }
    }
}
