/*
 * Turns the body left and right with horizontal mouse movement and tilts only the camera up and
 * down with vertical movement, keeping the tilt between the bottom and top limits.
 */
using UnityEngine;

public class CameraControllerPlayer : MonoBehaviour
{
    [Header("Settings > Mouse Sensibility")]
    public float mouseSensitivity = 500f;

    [SerializeField]
    [Header("Game Design Setting > Camera MIN/MAX angle")]
    private float limitAndleTop = 90f;

    [SerializeField]
    [Header("Game Design Setting > Camera MIN/MAX angle")]
    private float limitAngleBotton = -90f;

    private Vector2 mosueMoviment = Vector2.zero;

    [Header("Pré-build")]
    public Transform myTransform;

    [Header("Pré-build")]
    public Transform camTransform;

    private float xRotation;

    private void Awake()
    {
    }

    private void Update()
    {
        // Scaled by deltaTime so the turn rate is per second; e.g. axis 0.1 × 500 × 0.02 s gives 1
        // degree.
        mosueMoviment.x = Input.GetAxis("Mouse X") * mouseSensitivity * Time.deltaTime;
        mosueMoviment.y = Input.GetAxis("Mouse Y") * mouseSensitivity * Time.deltaTime;
        // Subtracted because a positive X angle looks down in Unity, so moving the mouse up raises
        // the view.
        xRotation -= mosueMoviment.y;
        xRotation = Mathf.Clamp(xRotation, limitAngleBotton, limitAndleTop);
        camTransform.localRotation = Quaternion.Euler(xRotation, 0f, 0f);
        myTransform.Rotate(Vector3.up * mosueMoviment.x);
    }
}
