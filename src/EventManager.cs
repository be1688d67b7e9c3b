/*
 * Routes named, parameterless events between components through one dictionary, held by the single
 * EventManager found in the scene, that maps each name to a UnityEvent. The static methods find
 * that instance lazily. The first lookup creates the dictionary and hooks scene loading, so every
 * later scene load raises "OnSceneLoaded" to anyone listening under that name.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class EventManager : MonoBehaviour {

    private Dictionary<string, UnityEvent> eventDictionary;
    private static EventManager eventManager;

    public static EventManager instance {
        get {
            // Unity's overloaded null check also treats a destroyed instance as missing, so the
            // scene is searched again and the new instance gets its own Init.
            if(!eventManager) {
                eventManager = FindObjectOfType(typeof(EventManager)) as EventManager;

                // With no EventManager in the scene, null is returned and the dereference in the
                // static methods throws.
                if(!eventManager) {
                    Debug.LogError("There needs to be one active EventManger script on a GameObject in your scene.");
                } else {
                    eventManager.Init();
                }
            }

            return eventManager;
        }
    }

    void Init() {
        if(eventDictionary == null) {
            eventDictionary = new Dictionary<string, UnityEvent>();
        }
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    /// <summary>
    /// The first listener for a name creates that name's UnityEvent, and later listeners join it.
    /// </summary>
    public static void StartListening(string eventName, UnityAction listener) {
        UnityEvent thisEvent = null;
        if(instance.eventDictionary.TryGetValue(eventName, out thisEvent)) {
            thisEvent.AddListener(listener);
        } else {
            thisEvent = new UnityEvent();
            thisEvent.AddListener(listener);
            instance.eventDictionary.Add(eventName, thisEvent);
        }
    }

    public static void StopListening(string eventName, UnityAction listener) {
        // Returns without touching instance when no instance was ever found, so removal during
        // teardown starts no scene search and logs no error.
        if(eventManager == null) return;
        UnityEvent thisEvent = null;
        if(instance.eventDictionary.TryGetValue(eventName, out thisEvent)) {
            thisEvent.RemoveListener(listener);
        }
    }

    /// <summary>
    /// Names nobody listens to are ignored.
    /// </summary>
    public static void TriggerEvent(string eventName) {
        UnityEvent thisEvent = null;
        if(instance.eventDictionary.TryGetValue(eventName, out thisEvent)) {
            thisEvent.Invoke();
        }
    }

    void OnSceneLoaded(Scene scene, LoadSceneMode mode) {
        TriggerEvent("OnSceneLoaded");
    }

    void OnDestroy() {
        SceneManager.sceneLoaded -= OnSceneLoaded;
    }
}
