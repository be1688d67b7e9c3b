/*
 * Registers its GameObject with TitleScreenSkip while it is enabled and clears the registration
 * with null when it is disabled.
 */
using UnityEngine;

public class DemoTimeoutHolder : MonoBehaviour
{

    void OnEnable()
    {
        TitleScreenSkip.instance.GetTimeoutHolder(gameObject);
    }

    private void OnDisable()
    {
        TitleScreenSkip.instance.GetTimeoutHolder(null);
    }

}
