/*
 * Popup whose button hands control back to PlayerInput after a gamepad disconnect.
 */
using UnityEngine;

public class GamepadDisconnectedPopup : BaseWindowUI
{
    public void ClickedToReturnToGame()
    {
        PlayerInput.instance.ReturnFromDisconnectedGamepad();
    }
}
