/*
 * Lets the player start a vent move: after a 5 second cooldown, being within 2 units of
 * startMarker while pressing Left Shift or Left Control, or while dashing, hands this vent to the
 * player controller and restarts the cooldown.
 */
using UnityEngine;

public class MovimentVentControllerPlayer : MonoBehaviour
{
    private float timer;
    private float cooldownInteraction = 5;
    public Transform startMarker;
    public Transform endMarker;

    private void Update()
    {
        if (timer < cooldownInteraction)
        {
            timer += Time.deltaTime;
        }
        else if (Vector3.Distance(MovimentControllerPlayer._instance.myTransform.position, startMarker.position) < 2f && (Input.GetKeyDown(KeyCode.LeftShift) || Input.GetKeyDown(KeyCode.LeftControl) || MovimentControllerPlayer._instance.InDash))
        {
            MovimentControllerPlayer._instance.ActiveVent(this);
            timer = 0f;
        }
    }
}
