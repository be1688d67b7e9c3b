/*
 * Start moves this object up one level in the hierarchy, then LateUpdate keeps it at a fixed
 * offset from followThis. When rotateToThis is set, it is briefly parented to that transform to
 * reapply the stored local rotation, then moved under rotateToThis's parent.
 */
using UnityEngine;

public class TransformFollowAttached : MonoBehaviour {

public bool unparent = true;
	public Transform followThis;
    public Transform rotateToThis;
    Vector3 offset;
    Quaternion locRot;

    void Start()
    {
        offset = followThis.position - transform.position;
        if (rotateToThis) {
            this.locRot = transform.localRotation;
        }
        transform.parent = transform.parent.parent;
    }

    void LateUpdate()
    {
        transform.position = this.followThis.position - offset;
        if (rotateToThis) {
            transform.parent = this.rotateToThis.transform;
            transform.localRotation = this.locRot;
            transform.parent = transform.parent.parent;
        }

    }
}
