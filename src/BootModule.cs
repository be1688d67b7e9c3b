/*
 * A persistent singleton holding the demo flag. The first instance survives scene loads and
 * duplicates deactivate; IsDemo returns false while there is no instance.
 */
using UnityEngine;

public class BootModule : MonoBehaviour
{
    public bool isDemo = false;
    public static BootModule i;

    void Awake()
    {
        if (!i)
            i = this;
        else
            this.gameObject.SetActive(false);
    }

    public static bool IsDemo()
    {
        if (!i) return false;
        return i.isDemo;
    }

    void Start()
    {
        DontDestroyOnLoad(gameObject);
    }
}
