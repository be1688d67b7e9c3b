/*
 * Turns input binding names into prompt text: gamepad controls become sprite tags, and keyboard or
 * mouse keys become bracketed, localized labels. GetBindingName either forces keyboard/mouse or
 * picks a pad layout from the active InControl device's style. It renames the select button to
 * HardcodedSelect and then calls GetString. GetString maps face buttons for the chosen layout and
 * then runs one shared pad table. When no platform is given, GetCurrentPlatformDef decides: mouse
 * mode first, then the device style.
 */
using InControl;
using UnityEngine;

public class InControlInputName
{
	/// <summary>
	/// NotDefined is a sentinel that makes GetString find the platform itself.
	/// </summary>
	public enum PlatformType : int
	{
		KeyboardMouse,
		Xbox,
		Sony,
		Nintendo,
		NotDefined
	}

	/// <summary>
	/// With quickfix, the binding's Name is replaced by the Control value of a DeviceBindingSource,
	/// so the source must be that type. keyboardAndMouse skips the device checks entirely.
	/// </summary>
	public static string GetBindingName(BindingSource bindingSource, bool keyboardAndMouse = false, bool quickfix = false)
	{
		string name = bindingSource.Name;
		if (quickfix)
		{
			name = ((bindingSource as DeviceBindingSource).Control).ToString() ?? "";
		}
		if (keyboardAndMouse)
		{
			return InControlInputName.GetString(name, InControlInputName.PlatformType.KeyboardMouse);
		}
		if (InControlInputName.IsCurrentDeviceNintendo())
		{
			// This tests bindingSource.Name rather than name, so the rename happens whether or not
			// quickfix replaced name.
			if (bindingSource.Name == "Select")
			{
				name = "HardcodedSelect";
			}
			return InControlInputName.GetString(name, InControlInputName.PlatformType.Nintendo);
		}
		if (InControlInputName.IsCurrentDeviceSony())
		{
			if (bindingSource.Name == "Select")
			{
				name = "HardcodedSelect";
			}
			return InControlInputName.GetString(name, InControlInputName.PlatformType.Sony);
		}
		// Any device not matched above falls through to the default pad layout, whose select
		// button is called View.
		if (bindingSource.Name == "View")
		{
			name = "HardcodedSelect";
		}
		return InControlInputName.GetString(name, InControlInputName.PlatformType.Xbox);
	}

	/// <summary>
	/// Unknown names pass through unchanged on every platform, apart from the keyboard's brackets
	/// and upper-casing.
	/// </summary>
	public static string GetString(string bindName, InControlInputName.PlatformType currentPlatform = InControlInputName.PlatformType.NotDefined)
	{
		if (currentPlatform == InControlInputName.PlatformType.NotDefined)
		{
			currentPlatform = InControlInputName.GetCurrentPlatformDef();
		}
		string str = bindName;
		// This is rewritten before the platform tables: keyboard shows the A,D pair and every
		// other platform shows the up/down stick sprite.
		if (str == "VerticalLeftAnalog")
		{
			str = ((currentPlatform != InControlInputName.PlatformType.KeyboardMouse) ? "<sprite name=Stick-L-UD>" : "A,D");
		}
		// Face buttons are mapped by position rather than label: in this layout B is the bottom
		// button and A is the right one, so every pad shares one sprite set.
		if (currentPlatform == InControlInputName.PlatformType.Nintendo)
		{
			if (str == "B")
			{
				str = "<sprite name=Button-South>";
			}
			else if (str == "A")
			{
				str = "<sprite name=Button-East>";
			}
			else if (str == "Y")
			{
				str = "<sprite name=Button-West>";
			}
			else if (str == "X")
			{
				str = "<sprite name=Button-North>";
			}
		}
		else if (currentPlatform == InControlInputName.PlatformType.Sony)
		{
			if (str == "Cross")
			{
				str = "<sprite name=Button-South>";
			}
			else if (str == "Circle")
			{
				str = "<sprite name=Button-East>";
			}
			else if (str == "Square")
			{
				str = "<sprite name=Button-West>";
			}
			else if (str == "Triangle")
			{
				str = "<sprite name=Button-North>";
			}
		}
		else if (currentPlatform == InControlInputName.PlatformType.KeyboardMouse)
		{
			// Known keys get localized labels from StringMap. Every keyboard result is then
			// upper-cased and bracketed, e.g. "Escape" becomes "Esc" and then "[ESC]". This branch
			// returns early, so the pad table below never sees keyboard names.
			if (str == "Space")
			{
				str = StringMap.getText("KEYB_SPACEBAR");
			}
			else if (str == "LeftButton")
			{
				str = StringMap.getText("KEYB_Mouse1");
			}
			else if (str == "RightButton")
			{
				str = StringMap.getText("KEYB_Mouse2");
			}
			else if (str == "Escape" || str == "escape" || str == "ESCAPE")
			{
				str = "Esc";
			}
			else if (str == "Left Arrow")
			{
				str = StringMap.getText("KEYB_LeftArrow");
			}
			else if (str == "Right Arrow")
			{
				str = StringMap.getText("KEYB_RightArrow");
			}
			else if (str == "Up Arrow")
			{
				str = StringMap.getText("KEYB_UpArrow");
			}
			else if (str == "Down Arrow")
			{
				str = StringMap.getText("KEYB_DownArrow");
			}
			else if (str == "return" || str == "Return")
			{
				str = "ENTER";
			}
			str = "[" + str.ToUpper() + "]";
			return str;
		}
		// Shared pad table, reached by every non-keyboard platform. A name already turned into a
		// sprite above matches nothing here, and InControl's generic Action1-4 names map to the
		// same positional sprites.
		if (str == "Action1")
		{
			str = "<sprite name=Button-South>";
		}
		else if (str == "Action2")
		{
			str = "<sprite name=Button-East>";
		}
		else if (str == "Action3")
		{
			str = "<sprite name=Button-West>";
		}
		else if (str == "Action4")
		{
			str = "<sprite name=Button-North>";
		}
		else if (str == "Right Trigger" || str == "RightTrigger" || str == "R2")
		{
			str = "<sprite name=Trigger-Right>";
		}
		else if (str == "Left Trigger" || str == "LeftTrigger" || str == "L2")
		{
			str = "<sprite name=Trigger-Left>";
		}
		else if (str == "Left Stick Up" || str == "LeftStickUp")
		{
			str = "<sprite name=Stick-L-Up>";
		}
		else if (str == "Left Stick Down" || str == "LeftStickDown")
		{
			str = "<sprite name=Stick-L-Down>";
		}
		else if (str == "Left Stick Left" || str == "LeftStickLeft")
		{
			str = "<sprite name=Stick-L-Left>";
		}
		else if (str == "Left Stick Right" || str == "LeftStickRight")
		{
			str = "<sprite name=Stick-L-Right>";
		}
		else if (str == "Right Bumper" || str == "RightBumper" || str == "R1")
		{
			str = "<sprite name=Shoulder-Right>";
		}
		else if (str == "Left Bumper" || str == "LeftBumper" || str == "L1")
		{
			str = "<sprite name=Shoulder-Left>";
		}
		else if (str == "HardcodedSelect")
		{
			str = "<sprite name=Select>";
		}
		else if (str == "DPadRight")
		{
			str = "<sprite name=DPad-Right>";
		}
		else if (str == "DPadLeft")
		{
			str = "<sprite name=DPad-Left>";
		}
		else if (str == "DPadUp")
		{
			str = "<sprite name=DPad-Up>";
		}
		else if (str == "DPadDown")
		{
			str = "<sprite name=DPad-Down>";
		}
		else if (str == "HardcodedStart")
		{
			str = "<sprite name=Select>";
		}
		return str;
	}

	/// <summary>
	/// Mouse mode takes priority over any connected pad, and a device matching neither style check
	/// counts as the default pad layout.
	/// </summary>
	internal static InControlInputName.PlatformType GetCurrentPlatformDef()
	{
		if (PlayerInput.IsMouseMode())
		{
			return InControlInputName.PlatformType.KeyboardMouse;
		}
		if (InControlInputName.IsCurrentDeviceNintendo())
		{
			return InControlInputName.PlatformType.Nintendo;
		}
		if (InControlInputName.IsCurrentDeviceSony())
		{
			return InControlInputName.PlatformType.Sony;
		}
		return InControlInputName.PlatformType.Xbox;
	}

	/// <summary>
	/// True when the active device's style is one of the four listed InputDeviceStyle values.
	/// </summary>
	public static bool IsCurrentDeviceSony()
	{
		return (InputManager.ActiveDevice != null && InputManager.ActiveDevice.DeviceStyle == InputDeviceStyle.PlayStation2) || InputManager.ActiveDevice.DeviceStyle == InputDeviceStyle.PlayStation3 || InputManager.ActiveDevice.DeviceStyle == InputDeviceStyle.PlayStation4 || InputManager.ActiveDevice.DeviceStyle == InputDeviceStyle.PlayStation5;
	}

	/// <summary>
	/// True when the active device's style is one of the seven listed InputDeviceStyle values.
	/// </summary>
	public static bool IsCurrentDeviceNintendo()
	{
		return (InputManager.ActiveDevice != null && InputManager.ActiveDevice.DeviceStyle == InputDeviceStyle.Nintendo64) || InputManager.ActiveDevice.DeviceStyle == InputDeviceStyle.NintendoGameCube || InputManager.ActiveDevice.DeviceStyle == InputDeviceStyle.NintendoNES || InputManager.ActiveDevice.DeviceStyle == InputDeviceStyle.NintendoSwitch || InputManager.ActiveDevice.DeviceStyle == InputDeviceStyle.NintendoWii || InputManager.ActiveDevice.DeviceStyle == InputDeviceStyle.NintendoWiiU || InputManager.ActiveDevice.DeviceStyle == InputDeviceStyle.NintendoSNES;
	}
}
