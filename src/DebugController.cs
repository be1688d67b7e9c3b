/*
 * Walks the object along walkInput at walkspeed, through CharacterBasic when present or else
 * through CharacterController. It sends the object back to its start once it is more than 30 units
 * past its starting z.
 */
using UnityEngine;

public class DebugController : MonoBehaviour
{
    public float walkspeed = 8;
    public Vector3 walkInput = new Vector3(1, 0, 0);
    CharacterBasic cb;
    CharacterController cc;
    Vector3 startPos;
    void Start()
    {
        cb = GetComponent<CharacterBasic>();
        if (!cb)
        {
            cc = GetComponent<CharacterController>();
        }
        startPos = transform.position;
    }

    void Update()
    {
        if (cb)
        {
            // CharacterBasic receives the velocity vector without deltaTime;
            // CharacterController.Move below needs the per-frame displacement.
            cb.SetRawInputVector(walkInput * walkspeed);
            if (transform.position.z > startPos.z + 30)
            {
                cb.SetPosition(startPos);
            }
        }
        else
        {
            cc.Move(walkInput * walkspeed * Time.deltaTime);
            if (transform.position.z > startPos.z + 30)
            {
                // An enabled CharacterController overwrites direct changes to the transform
                // position, so it is switched off around the teleport.
                cc.enabled = false;
                cc.transform.position = startPos;
                cc.enabled = true;
            }
        }
    }
}
