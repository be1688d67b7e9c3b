using UnityEngine;

public class EnemyCarController : MonoBehaviour
{
    // Start is called before the first frame update

    void Start()
    {
      
    }

    // Update is called once per frame
    void Update()
    {
        // Key press check with no action yet.
        if(Input.GetKeyDown(KeyCode.Q))
        {

        }
    }
}
