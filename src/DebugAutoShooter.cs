using UnityEngine;

public class DebugAutoShooter : MonoBehaviour
{
    public float cadency = 2;
    public GameObject bullet;
    float shotTimer;
    void Start()
    {
    }

    void Update()
    {
        shotTimer -=Time.deltaTime;
        if (shotTimer < 0)
        {
            // Adding cadency rather than resetting keeps the average interval steady, and shotTimer starts
            // at 0 so the first shot fires on the first frame.
            shotTimer += cadency;
            Shoot();
        }
    }

    private void Shoot()
    {
        Instantiate(bullet, transform.position, transform.rotation, transform.parent);
    }
}
