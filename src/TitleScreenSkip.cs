using UnityEngine;

/// <summary>
/// Title screen singleton; an active holder object keeps its timeout from running out.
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
