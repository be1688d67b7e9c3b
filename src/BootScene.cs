/*
 * Drives the boot scene. onStart fires in Awake. AnimationCompleted removes destroyOnAni, fires
 * onSceneLoad and starts one additive async load of nextScene. The coroutine holds activation
 * until the eased bar reaches 1. It then sets the new scene active, unloads the boot scene,
 * destroys its own object and refreshes environment lighting.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using FMODUnity;

public class BootScene : MonoBehaviour
{
    public UnityEvent onStart;
    public UnityEvent onSceneLoad;
    public MMCData nextScene;
    bool isLoading = false;
    public GameObject destroyOnAni;
    float currentValue = 0;
    float targetValue = 0;
    /// <summary>
    /// At 1, the bar moves at most 1 per second, so a full fill takes at least one second even if
    /// loading is instant.
    /// </summary>
    float progressAnimationMultiplier = 1;
    public Image loadbar;

    void Awake()
    {
        onStart.Invoke();
    }

    public void AnimationCompleted()
    {
        if (destroyOnAni)
        {
            Destroy(destroyOnAni);
        }
        onSceneLoad.Invoke();
        // StartCoroutine runs the coroutine until its first yield, so isLoading is already true
        // when this returns, which blocks a second load.
        if (!isLoading)
        {
            StartCoroutine(LoadYourAsyncScene(nextScene.GetSceneName()));
        }
    }

    IEnumerator LoadYourAsyncScene(string sceneName)
    {
        if(loadbar)
            loadbar.fillAmount = 0;

        // Read before loading, while the boot scene is still the active one.
        string sceneToUnload = SceneManager.GetActiveScene().name;
        isLoading = true;
        Debug.Log("Loading scene " + sceneName);
        AsyncOperation asyncLoad = SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Additive);
        // Holding activation lets the bar finish animating before the scene appears.
        asyncLoad.allowSceneActivation = false;
        yield return 0;

        while(!asyncLoad.isDone)
        {
            // the maximum value of "progress" is 0.9
            // thus, we need to change it in the 0 - 1 range
            targetValue = asyncLoad.progress / 0.9f;
            // then interpolate between the current value
            // and the target one
            currentValue = Mathf.MoveTowards(currentValue, targetValue, progressAnimationMultiplier * Time.deltaTime);
            
            // if we are done, we activate the scene
            if(Mathf.Approximately(currentValue, 1))
                asyncLoad.allowSceneActivation = true;
            else if(loadbar)
                loadbar.fillAmount = currentValue;
            yield return null;
        }
        // This point is reached only after isDone, so activation was already allowed above.
        asyncLoad.allowSceneActivation = true;

        Debug.Log("async done");
        isLoading = false;
        SceneManager.SetActiveScene(SceneManager.GetSceneByPath(sceneName));
        SceneManager.UnloadSceneAsync(sceneToUnload);
        Destroy(this.gameObject);
        // Recomputes ambient lighting for the newly active scene.
        DynamicGI.UpdateEnvironment();
        Debug.Log("-boot ops finished-");
    }
}
