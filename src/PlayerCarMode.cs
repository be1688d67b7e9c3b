/*
 * Seats the player in a car and lets horizontal input slide the car back and forth within fixed
 * local bounds, while a steering wheel follows the input. Awake parents the player to the seat and
 * may also move or aim the player, or deactivate this object. Update waits until the player is
 * fully ready, then aims at lookPosRef, resets the fade and runs the timestamp helper. After that
 * it applies car control every frame.
 */
using UnityEngine;

public class PlayerCarMode : MonoBehaviour {
    public GameObject carObject;
    public Transform carObjectSeat;
    public TempSteeringWheelAnimControler steeringWheelControler;
	public bool bootmode = false;
    public bool resetPlayerPos = false;
    public float carMoveSpeed = 3f;
    public Transform lookPosRef = null;
    private bool waitingPlayerReady = true;
    private float xInput = 0f, yInput = 0f;
    public bool carControlActive = true;
    public GameObject[] enableDuringControl;
    void Awake(){
        MainPlayer.instance.transform.parent = this.carObjectSeat.transform;
        if (resetPlayerPos) {
            MainPlayer.instance.SetPosition(this.transform.position);
        }
        if (bootmode) {
            gameObject.SetActive(false);
        }
        if (lookPosRef) {
            MainPlayer.instance.LockToCarOnly(false);
            MainPlayer.instance.LookAt(lookPosRef.position);
            MainPlayer.instance.LockToCarOnly(true);
        }
    }
    void Update()
    {
        // OnEnable sets this flag again, so each enable repeats the readiness wait.
        if (this.waitingPlayerReady) {
            if (MainPlayer.instance) {
                if (MainPlayer.instance.PlayerIsFullyReady()) {
                    MainPlayer.instance.LockToCarOnly(false);
                    if (lookPosRef) MainPlayer.instance.LookAt(lookPosRef.position);
                    MainPlayer.instance.LockToCarOnly(true);
                    this.waitingPlayerReady = false;
                    InGameHud.instance.fadeControl.ResetFade();
                    CS_Helper.PlayTimeStampe(gameObject);
                }
            }
        }
        this.UpdateCarControl();
    }
    private void UpdateCarControl() {
        if (!this.carControlActive) return;
        Vector2 mov = PlayerInput.player.GetMovement();

        // A broken car gets zero input, so it eases to a stop.
        if (!PlayerCar.IsAliveAndWell()){
            mov = Vector2.zero;
        }
        if (mov.magnitude > 1f) mov.Normalize();
        float accRatio = 8f;
        float brkRatio = 10f;
        // A released axis returns to 0 at 8 units/s. A held axis moves toward its input at 10
        // units/s and is clamped so it cannot overshoot; for example, full right reaches 0.5 after
        // 0.05 s.
        if (mov.x == 0f) {
            if (xInput > 0f) {
                xInput -= Time.deltaTime * accRatio;
                if (xInput < 0f) xInput = 0f;
            }
            else if (xInput < 0f) {
                xInput += Time.deltaTime * accRatio;
                if (xInput > 0f) xInput = 0f;
            }
        }
        else if (mov.x > 0f) {
            xInput += Time.deltaTime * brkRatio;
            xInput = Mathf.Clamp(xInput, 0f, mov.x);
        }
        else {
            xInput -= Time.deltaTime * brkRatio;
            xInput = Mathf.Clamp(xInput, mov.x, 0f);
        }
        if (mov.y == 0f) {
            if (yInput > 0f) {
                yInput -= Time.deltaTime * accRatio;
                if (yInput < 0f) yInput = 0f;
            }
            else if (yInput < 0f) {
                yInput += Time.deltaTime * accRatio;
                if (yInput > 0f) yInput = 0f;
            }
        }
        else if (mov.y > 0f) {
            yInput += Time.deltaTime * brkRatio;
            yInput = Mathf.Clamp(yInput, yInput, mov.y);
        }
        else {
            yInput -= Time.deltaTime * brkRatio;
            yInput = Mathf.Clamp(yInput, mov.y, yInput);
        }
        // Maps xInput from the -1..1 range to the wheel's 0..1 range.
        this.steeringWheelControler.SetWheelValue((xInput+1f)*0.5f);
        // Only xInput moves the car, along its negative forward axis, scaled by carMoveSpeed.
        Vector3 newMov = (carObject.transform.forward * -xInput) * Time.deltaTime * carMoveSpeed;
        Vector3 newV3 = carObject.transform.localPosition + newMov;
        // Local z is kept between -9.32 and 3.42.
        if (newV3.z > (3.42f-0f)) {
            newV3.z = (3.42f - 0f);
        }
        else if (newV3.z < -(9.32f-0f)) {
            newV3.z = -(9.32f - 0f);
        }
        carObject.transform.localPosition = newV3;
    }
    private void OnEnable() {
        this.waitingPlayerReady = true;

        // Objects in enableDuringControl are active only while this component is enabled.
        foreach (GameObject g in enableDuringControl) {
            if (g) g.SetActive(true);
        }
    }
    private void OnDisable() {
        foreach (GameObject g in enableDuringControl) {
            if (g) g.SetActive(false);
        }
    }
}
