/*
 * Turns the object along the camera's view each frame, in Update or in LateUpdate depending on
 * onLateUpdate, and skips the work while its renderer is not visible. The camera is read from a
 * cache and fetched again whenever it is missing. When isRotating is set, the object also spins
 * about its local axis by an angle that grows with the distance it moves.
 */
using UnityEngine;

public class BillboardScript : MonoBehaviour {
    Camera cam;
    public bool isRotating = false;
    Vector3 rotatione = new Vector3(0,0,256);
    Vector3 lastPos;
    public bool onLateUpdate = false;
    public Renderer renderer;
    bool useRenderer;
    bool sameAsCameraForward = true;
    void Awake() {
        if (!renderer) renderer = GetComponent<Renderer>();
        useRenderer = renderer != null;
    }
    void Start() {
        lastPos = transform.position;
        cam = Ports.Utils.CameraCache.main;
    }
    void Update() {
        if(!onLateUpdate)
            BillboardMeeee();
    }
    void LateUpdate () {
        if(onLateUpdate)
            BillboardMeeee();
    }
    Vector3 fixPlayerY;
    float angle = 0;
    public void BillboardMeeee() {
        if (useRenderer && !renderer.isVisible) return;
        if (!cam) cam = Ports.Utils.CameraCache.main;
        if (!cam) return;

        if(!transform) {
            Debug.Log("erro estranho possive");
            Debug.Log("mas que diabos ser " + name + " bugando em BillboardScript?");
        }

        if (sameAsCameraForward) {
            Vector3 transformForward = cam.transform.forward;
            // Takes the camera's direction but keeps the object's own vertical forward component,
            // so the object does not pitch toward the camera.
            transformForward.y = transform.forward.y;
            transform.LookAt(transform.position + transformForward);
        } else {
            fixPlayerY = cam.transform.position;
            fixPlayerY.y = transform.position.y;
            // Points away from the camera, with the vertical part removed so the object only turns
            // on the horizontal plane.
            Vector3 lookatti = (transform.position - cam.transform.position);
            lookatti.y = 0;
            transform.LookAt(transform.position + lookatti);
        }

        if (isRotating) {
            // Each step adds 256 (the magnitude of rotatione) times deltaTime times 128 times the
            // distance moved. Example: moving 0.01 units in a 0.02 s frame adds 256 × 0.02 × 1.28
            // ≈ 6.55 degrees.
            angle = angle + rotatione.magnitude * Time.deltaTime * ((transform.position - lastPos).magnitude * 128);
            // LookAt has just reset the orientation, so rotating by the accumulated angle gives
            // the total spin rather than adding a second increment.
            transform.Rotate(rotatione, angle, Space.Self);
            lastPos = transform.position;
        }
    }
}
