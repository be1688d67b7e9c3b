/*
 * Logs a message and pauses the editor from Awake, OnEnable and Start, so any scene containing
 * this component halts on load.
 */
using UnityEngine;

public class LevelPath : MonoBehaviour {
    void Start() {
        Debug.Log("PATH AWAK PORRA");
        Debug.Break();
    }

    void Awake() {
        Debug.Log("PATH AWAK PORRA");
        Debug.Break();
    }

    void OnEnable() {
        Debug.Log("PATH AWAK PORRA");
        Debug.Break();
    }

    void Update() {

    }
}
