using UnityEngine;

/// <summary>
/// Title screen singleton; keeps the holder object it is given.
/// </summary>
public class TitleScreenSkip : MonoBehaviour
{
    public static TitleScreenSkip instance;

    private GameObject timeoutHolder;

    private void Awake()
    {
        instance = this;
    }

    public void GetTimeoutHolder(GameObject holder)
    {
        timeoutHolder = holder;
    }
}
