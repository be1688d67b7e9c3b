/*
 * Declares a serializable class with only an empty constructor, and a component with no members.
 */
using System;
using UnityEngine;

[Serializable]
public class CognitiveData {
    public CognitiveData() {
    }
}

public class LockCognitiveHabilities : MonoBehaviour {
}
