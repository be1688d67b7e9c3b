/*
 * Loads AllOnTopGUI on top of the current scene at Start. Load waits two seconds, then replaces
 * the scenes with Mockup and stacks GUI and AllOnTopGUI on it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace _000_Game
{
    public class LoadScenesAfterDoneOnAvatar : MonoBehaviour
    {
        private void Start()
        {
            SceneManager.LoadScene("AllOnTopGUI", LoadSceneMode.Additive);
        }

        public void Load()
        {
            // Invoke finds the method by its name string, so renaming ActualLoad breaks this
            // without a compile error.
            Invoke("ActualLoad", 2f);
        }

        private void ActualLoad()
        {
            // A single-mode load replaces every loaded scene, so it has to come before the
            // additive loads.
            SceneManager.LoadScene("Mockup");
            SceneManager.LoadScene("GUI", LoadSceneMode.Additive);
            SceneManager.LoadScene("AllOnTopGUI", LoadSceneMode.Additive);
        }
    }
}
