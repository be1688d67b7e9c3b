/*
 * Loads the HUD and then the Game scene additively, skipping any already loaded. The load bar
 * shows the scene name and progress and is hidden when both are done.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using TMPro;
using UnityEngine.SceneManagement;

public class InitialSceneLoad : MonoBehaviour
{
    [SerializeField] private GameObject loadBar;

    void Start()
    {
        StartCoroutine("LoadScenes");
    }

    IEnumerator LoadScenes()
    {
        loadBar.gameObject.SetActive(true);

        // Expects children named "Txt" and "Bar" under loadBar.
        var text = loadBar.transform.Find("Txt").GetComponent<TextMeshProUGUI>();

        string sceneName = "HUD";
        if (!SceneManager.GetSceneByName(sceneName).isLoaded) {
            text.text = "Loading: " + sceneName;
            AsyncOperation loadCommand = SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Additive);
            // Yielding the nested coroutine waits for it to finish, so Game loads only after HUD
            // is done.
            yield return StartCoroutine(UpdateProgessBar(loadCommand));
        }

        sceneName = "Game";
        if (!SceneManager.GetSceneByName(sceneName).isLoaded) {
            text.text = "Loading: " + sceneName;
            AsyncOperation loadCommand = SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Additive);
            yield return StartCoroutine(UpdateProgessBar(loadCommand));
        }

        loadBar.gameObject.SetActive(false);

        yield return new WaitForEndOfFrame();
		
    }

    IEnumerator UpdateProgessBar(AsyncOperation operation)
    {
        var bar = loadBar.transform.Find("Bar").GetComponent<Image>();
        // Progress is copied into the bar once per frame until the operation reports done.
        while (!operation.isDone)
        {
            bar.fillAmount = operation.progress;
            yield return null;
        }
    }
}
