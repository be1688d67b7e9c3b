/*
 * Copies the position, and optionally the rotation, of referenceToFollow in LateUpdate, after
 * objects have moved during Update.
 */
using UnityEngine;
using pelderen;
using Ports.Utils;

public class ReferenceFollower : MonoBehaviour
{
    public bool doRotation = true;
    public Transform referenceToFollow;
    public bool doBillboard;
    private BillboardScript bs;

    private void Awake()
    {
        // When doBillboard is set, this script replaces BillboardScript, so that component must
        // exist on the object.
        if (doBillboard)
        {
            bs = GetComponent<BillboardScript>();
            bs.enabled = false;
        }
    }

    void LateUpdate()
    {
        transform.position = referenceToFollow.transform.position;
        if (doRotation)
        {
            transform.rotation = referenceToFollow.transform.rotation;
        }
        // Runs after the rotation copy, so when billboarding the rotation always faces along the
        // camera's forward direction.
        if (doBillboard)
        {
            Vector3 cameraForward = CameraCache.main.transform.forward;
            transform.LookAt(transform.position + cameraForward);
        }
    }
}
