/*
 * Queues additive scene loads and unloads and runs them one at a time. The static LoadScene and
 * UnloadScene check the current scene state, then AddOrder drops queued orders for the same scene
 * and appends the new one. Each frame, Update starts the order at the head of the queue on the
 * singleton and removes it once its async operation finishes. A single instance must exist; any
 * later one disables itself in Awake.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine;

namespace pan{
public class PanSceneManager: MonoBehaviour{
  public static PanSceneManager instance;

  private void Awake() {
    if(instance){
      enabled = false;
      return;
    }
    instance = this;
  }
  
  static public void LoadScene(string sceneNameToLoad){
    // An already loaded scene is skipped unless an order for it is queued (for example a pending
    // unload). In that case the load replaces that order.
    if(SceneIsLoaded(sceneNameToLoad) && !instance.smOrders.Exists(o => o.sceneName == sceneNameToLoad)){
      return;
    }
    instance.AddOrder(new SM_Order(sceneNameToLoad, true));
  }

  private void AddOrder(SM_Order newOrder){
      // Walks backwards so RemoveAt keeps the remaining indices valid. It stops at index 1, so the
      // head order, which may already be running, is never dropped.
      for (int o = smOrders.Count-1; o>=1; o--){
        if(smOrders[o].ConflictsWith(newOrder)){
          smOrders.RemoveAt(o);
        }
      }
      instance.smOrders.Add(newOrder);
  }
  
  List <SM_Order> smOrders = new List<SM_Order>(); 

  private static bool SceneIsLoaded(string sceneNameToLoad){
    Scene[] loadedScenes = GetScenesList();
    for (int sceneIndex = 0; sceneIndex < SceneManager.sceneCount; sceneIndex++){
      if(loadedScenes[sceneIndex].name == sceneNameToLoad && loadedScenes[sceneIndex].isLoaded){
        return true;
      }
    }
    return false;
  }

  public static void UnloadScene(string sceneNameToUnload){
    // Only checks the current scene state, not the queue, so an unload for a scene whose load is
    // still queued returns here.
    if(!SceneIsLoaded(sceneNameToUnload)){
      return;
    }
  instance.AddOrder(new SM_Order(sceneNameToUnload, false));
  }
  
  
  
  public static Scene[] GetScenesList() {
    Scene[] loadedScenes = new Scene[SceneManager.sceneCount];
      for (int sceneIndex = 0; sceneIndex < SceneManager.sceneCount; sceneIndex++){
        loadedScenes[sceneIndex] = SceneManager.GetSceneAt(sceneIndex);
      }
    return loadedScenes;
  }

  private void Update() {
    if(smOrders.Count > 0){
      // The order starts its coroutine on its first Update. Its own coroutine sets completed, so
      // the head stays in place until the async operation ends.
      smOrders[0].Update();
      if(smOrders[0].completed){
        smOrders.RemoveAt(0);
      }
    }
  }
}


class SM_Order{
  public string sceneName;
public bool started = false;
public bool completed = false;

public bool orderToLoad = true;

 public SM_Order(string sceneNameToLoad, bool orderToLoad){
  sceneName = sceneNameToLoad;
  this.orderToLoad = orderToLoad;
 }

 internal void Update(){
    // Guards against starting a second coroutine while the head order is still in progress.
    if(!started){
      Start();
    }
 }

 internal void Start(){
   if(orderToLoad){
     PanSceneManager.instance.StartCoroutine(LoadLevel(sceneName));
   }else{
     PanSceneManager.instance.StartCoroutine(UnloadLevel(sceneName));
   }
  started = true;
 }

 IEnumerator LoadLevel(string levelName){
  yield return SceneManager.LoadSceneAsync(levelName,LoadSceneMode.Additive);
    completed = true;
 }

 IEnumerator UnloadLevel(string levelName){
    yield return SceneManager.UnloadSceneAsync(levelName);
    completed = true;
 }

  /// <summary>
  /// Matches on scene name alone, whatever the direction. A newer load or unload therefore replaces
  /// any queued order for that scene.
  /// </summary>
  internal bool ConflictsWith(SM_Order newOrder)
    {
     return sceneName == newOrder.sceneName;
    }
  }

}
