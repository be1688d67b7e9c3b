using UnityEngine;

/// <summary>
/// Awake stores this as the static instance, so a later instance replaces it.
/// </summary>
public class MainMenuSystem : MonoBehaviour
{
    public static MainMenuSystem instance;
    int mainState = -1;
    
    void Awake()
    {
        instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {

    }


}
