/*
 * Holds a cutscene step until a listed input is seen. Each frame every CS_InputType is polled, and
 * any one that reports true deactivates the object and, if resetTimescaleOnExit is set, restores
 * the game time scale to 1.
 */
using UnityEngine;

[System.Serializable]
public class CS_InputType
{

    public enum OrderInputType { FireButton, DashButton }

    public OrderInputType inputType;
    public float code;

    internal bool Update()
    {
        if (inputType == OrderInputType.FireButton)
        {
            if (PlayerInput.player.GetFireTrigger())
            {
                return true;
            }
        }
        else if (inputType == OrderInputType.DashButton)
        {
            // DashButton is read from the crouch button input.
            if (PlayerInput.player.GetCrouchButton())
            {
                return true;
            }
        }
        return false;
    }
}

public class CS_WaitInput : MonoBehaviour
{
    public CS_InputType[] orders;
    public bool resetTimescaleOnExit;

    private void Update()
    {

        // The loop continues after deactivation, so several matches in one frame each repeat the
        // deactivation and reset.
        foreach (CS_InputType o in orders)
        {
            if (o.Update())
            {
                gameObject.SetActive(false);
                if (resetTimescaleOnExit)
                {
                    MadMulletCopTM.instance.SetGameTimeScale(1f);
                }
            }
        }
    }

}
