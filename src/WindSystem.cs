using UnityEngine;

public class WindSystem : MonoBehaviour
{
    public static bool hasWindActive;//Bool to check whether or not to be Wind Enemies that use it
    public static WindSystem instance;
    void OnEnable()
    {
        // The last component enabled becomes the wind source.
        hasWindActive = true;
        instance = this;//make the instance to be usea for outside sources
    }
    void OnDestroy()
    {
        hasWindActive = false;
    }
    void OnDisable()
    {
        hasWindActive = false;
    }
    public static Vector3 Wind()
    {
        // Wind() reads the last enabled instance; with several WindSystems, disabling any one
        // zeroes the wind for all, even if others stay enabled.
        if (hasWindActive)//If wind exists
            return instance.transform.forward * instance.windStrength;
        else//If not..
            return Vector3.zero;
    }
    [SerializeField] public float windStrength = 10f;//The Wind Strenght
}
