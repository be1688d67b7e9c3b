using UnityEngine;

/// <summary>
/// Empty placeholder behaviour with no effect at runtime.
/// </summary>
public class ExplodeOnContact : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
