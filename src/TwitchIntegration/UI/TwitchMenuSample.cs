/*
 * Opens, closes or toggles a menu object, which starts closed and, with openMenuOnEnabled set,
 * opens on later enables.
 */
using UnityEngine;

namespace TwitchIntegration.UI {
    public class TwitchMenuSample : MonoBehaviour
    {

        [SerializeField]
        private GameObject menu;

        public bool openMenuOnEnabled;

        private void OnEnable() {
            if (openMenuOnEnabled) {
                OpenMenu(true);
            }
        }

        private void Start() {
            // Start runs after the first OnEnable, so on load the menu ends up closed even when
            // openMenuOnEnabled is set.
            OpenMenu(false);
        }

        public void OpenMenu(bool value) {
            menu.SetActive(value);
        }

        public void AlternateMenu() {
            menu.SetActive(!menu.activeSelf);
        }
    }
}
