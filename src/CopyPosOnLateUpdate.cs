using UnityEngine;
using UnityEngine.UI;

public class CopyPosOnLateUpdate : MonoBehaviour
{
    public Transform reference;

    private void LateUpdate()
    {
        transform.position = reference.transform.position;
        transform.rotation = reference.transform.rotation;
    }
}
