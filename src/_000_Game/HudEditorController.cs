/*
 * Pushes its showOriginal flag to every SaveHudConfigs object found in the scene. It does this
 * when enabled and again whenever the value is edited in the inspector.
 */
using UnityEngine;

namespace _000_Game
{
    public class HudEditorController : MonoBehaviour
    {
        [SerializeField] private bool showOriginal;

        private void OnEnable()
        {
            Show();
        }

        private void OnValidate()
        {
            Show();
        }


        private void Show()
        {
            var hudConfigs = FindObjectsOfType(typeof(SaveHudConfigs));
            foreach (var hudConfig in hudConfigs)
            {
                var h = (SaveHudConfigs)hudConfig;

                h.SetShowOriginal(showOriginal);
            }
        }
    }
}
