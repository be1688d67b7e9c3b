/*
 * Sends a steering value to this object's Animator every frame, and lets the number keys 1 and 2
 * step a speed value on a second animator. SetWheelValue clamps its input to the range 0 to 0.99,
 * and Update applies it as WheelValue.
 */
using UnityEngine;


public class TempSteeringWheelAnimControler : MonoBehaviour
{
    [SerializeField] private float floatValue;

    private Animator turnValueAnimator;

    [SerializeField] private float currentMarcha;
    [SerializeField] private Animator animatorDaMarcha;

    private void Start()
    {
        turnValueAnimator = GetComponent<Animator>();
        floatValue = 0.5f;
        turnValueAnimator.SetFloat("WheelValue", floatValue);
    }

    public void SetWheelValue(float newV)
    {
        floatValue = Mathf.Clamp(newV, 0, 0.99f);
    }

    private void Update()
    {
        turnValueAnimator.SetFloat("WheelValue", floatValue);

        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            // Each press of key 1 moves 20 units within 0 to 85: 0, 20, 40, 60, 80, then 85 after
            // clamping. Key 2 steps back down the same way to 0.
            currentMarcha += 20f;
            if (currentMarcha >= 85f)
            {
                currentMarcha = 85f;
            }
        } 
        else if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            currentMarcha -= 20;
            if (currentMarcha <= 0f) 
            {
                currentMarcha = 0;
            }
        }
        animatorDaMarcha.SetFloat("Speed", currentMarcha);
    }

}
