using UnityEngine;

public class SpinCube : MonoBehaviour {
    public float speed = 10;
    // Update is called once per frame
    void Update()
    {
        // Speed is in degrees per second around the local up axis.
        transform.Rotate(Vector3.up, speed * Time.deltaTime);
    }
}
