/*
 * Holds the list of chapter data assigned in the inspector.
 */
using UnityEngine;

public class LevelsList : MonoBehaviour {
    public ChapterData[] chapters;
}
