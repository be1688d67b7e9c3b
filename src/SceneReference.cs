/*
 * Serializable holder of a scene path string that converts implicitly to that string. Both
 * serialization callbacks are empty.
 */
using UnityEngine;

/// <summary>
/// A reference to a scene-file object
/// </summary>
[System.Serializable]
public class SceneReference : ISerializationCallbackReceiver
{
    #region Serialization

    public string ScenePath { get { return scenePath; } set { scenePath = value; } }

    [SerializeField]
    private string scenePath = string.Empty;

    #endregion // Serialization
    #region Operators

    /// <summary>
    /// Returns the stored path, which is empty until one is assigned.
    /// </summary>
    public static implicit operator string(SceneReference sceneReference)
    {
        return sceneReference.ScenePath;
    }

    #endregion // Operators
    #region Serialization Callbacks

    public void OnBeforeSerialize()
    {
        
    }

    public void OnAfterDeserialize()
    {
        
    }

    #endregion // Serialization Callbacks
}
