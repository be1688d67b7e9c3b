/*
 * Each LateUpdate copies the forward direction of a target transform, clamps each component on its
 * own into a min/max range, and assigns the result as this object's forward. Each limit vector
 * stores its minimum in x and its maximum in y.
 */
using UnityEngine;

public class ArmLookAtCamera : MonoBehaviour
{
    [SerializeField] private Camera mainCamera;
    [SerializeField] private Transform lookObj;
    [Header("Arm limit rotation")]
    [SerializeField] private Vector2 xLimit;
    [SerializeField] private Vector2 yLimit;
    [SerializeField] private Vector2 zLimit;
    [SerializeField] private Vector3 tempRotation;

    void LateUpdate()
    {
        tempRotation = lookObj.transform.forward;

        // Example: with xLimit (-0.5, 0.5) and a forward x of 0.8, x becomes 0.5. The clamped
        // vector is not renormalized before it is assigned.
        if(tempRotation.x < xLimit.x) tempRotation = new Vector3(xLimit.x, tempRotation.y, tempRotation.z);
        else if (tempRotation.x > xLimit.y) tempRotation = new Vector3(xLimit.y, tempRotation.y, tempRotation.z);

        if (tempRotation.y < yLimit.x) tempRotation = new Vector3(tempRotation.x, yLimit.x, tempRotation.z);
        else if (tempRotation.y > yLimit.y) tempRotation = new Vector3(tempRotation.x, yLimit.y, tempRotation.z);

        if (tempRotation.z < zLimit.x) tempRotation = new Vector3(tempRotation.x, tempRotation.y, zLimit.x);
        else if (tempRotation.z > zLimit.y) tempRotation = new Vector3(tempRotation.x, tempRotation.y, zLimit.y);

        transform.forward = tempRotation;
    }

}
