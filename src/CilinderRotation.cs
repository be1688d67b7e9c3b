/*
 * Turns the object about its own up axis while the Horizontal input axis is non-zero, at
 * rotationSpeed degrees per second scaled by the axis value.
 */
using UnityEngine;

public class CilinderRotation : MonoBehaviour
{
    public float rotationSpeed = 100f; // Velocidade de rotação

    void Update()
    {
        float h = Input.GetAxis("Horizontal");
        if (h != 0)
        {
            RotateCylinder(h);
        }
    }

    void RotateCylinder(float direction)
    {
        // For example, with the axis at 1 and the default speed of 100, the object turns 100
        // degrees per second, in frame-sized steps.
        transform.Rotate(Vector3.up, direction * rotationSpeed * Time.deltaTime, Space.Self);
    }
}
