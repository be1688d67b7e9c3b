using UnityEngine;

public class DebugAutoShooter : MonoBehaviour
{
    public float cadency = 2;
    public GameObject bullet;
    float c;
    void Start()
    {
    }

    void Update()
    {
        c -=Time.deltaTime;
        if (c < 0)
        {
            // Adding cadency rather than resetting keeps the average interval steady, and c starts
            // at 0 so the first shot fires on the first frame.
            c += cadency;
            Shoot();
        }
    }

    private void Shoot()
    {
        Instantiate(bullet, transform.position, transform.rotation, transform.parent);
    }
}
