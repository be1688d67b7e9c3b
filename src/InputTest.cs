/*
 * Shows a per-frame input diagnostic in a UI Text. It covers Unity's Horizontal axis, InControl's
 * active device and left stick, every InControl device with its four action buttons, and the
 * controller type Steam Input reports for gamepad index 0. Nothing is drawn until Steamworks has
 * initialized.
 */
using InControl;
using Steamworks;
using UnityEngine;
using UnityEngine.UI;

public class InputTest : MonoBehaviour
{
    public Text text;

    void Start()
    {}

    /// <summary>
    /// Latches true once Steam first reports initialized, so the check stops after it has passed.
    /// </summary>
    bool burro = false;

    void Update()
    {
        if (!burro)
        {
            if (!SteamManager.Initialized)
                return;
            
            burro = true;
        }


        var stringFoda = "logged steam: "+burro+"unity: "+Input.GetAxis("Horizontal")+" incontrol:"+ InputManager.ActiveDevice.LeftStick.Vector.magnitude;
        stringFoda += "\nactive devices: " + InputManager.ActiveDevice +" activeDevices: "+ InputManager.Devices.Count;
        for (int i = 0; i < InputManager.Devices.Count; i++)
        {
            if (InputManager.Devices[i] != null)
                stringFoda += "\nc" + i +": " + InputManager.Devices[i] + GetDeviceButts(InputManager.Devices[i]);
            else
                stringFoda += "\nc" + i + ": null";
        }

        // X marks a pressed button and O a released one, for Action1 to Action4.
        stringFoda += "\nButton AX: " + (InputManager.ActiveDevice.Action1.IsPressed ? "X" : "O") + "|" + (InputManager.ActiveDevice.Action2.IsPressed ? "X" : "O") + "|" + (InputManager.ActiveDevice.Action3.IsPressed ? "X" : "O") + "|" + (InputManager.ActiveDevice.Action4.IsPressed ? "X" : "O");

        if (InputManager.Devices.Count > 0)
        {
            // This is queried only when InControl sees a device; a handle of zero means Steam has
            // no controller at that index.
            InputHandle_t controllerHandle = SteamInput.GetControllerForGamepadIndex(0);

            if (controllerHandle.m_InputHandle != 0)
            {
                ESteamInputType controllerType = SteamInput.GetInputTypeForHandle(controllerHandle);
                stringFoda += "\n Steam detected device:"+controllerType;
            }
        }
        
        text.text = stringFoda;
    }

    string GetDeviceButts(InputDevice device)
    {
        return "device: " +device.Name + ", "+device.DeviceClass+", "+device.DeviceStyle+ " Button AX: " + (device.Action1.IsPressed ? "X" : "O") + "|" + (device.Action2.IsPressed ? "X" : "O") + "|" + (device.Action3.IsPressed ? "X" : "O") + "|" + (device.Action4.IsPressed ? "X" : "O");
    }

}
