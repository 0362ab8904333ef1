using UnityEngine;

/// <summary>
/// The game's wrapper of the engine's Input. Bindings name joystick buttons by the any-joystick
/// codes (JoystickButton0..19); the controller chosen in the settings decides which stick they
/// are read from.
/// </summary>
public class MyInput
{
	// Per-frame edge flags of joystick buttons, indexed by the any-joystick KeyCode. GameInput.Update
	// sets them and the GUI event checks consume them.
	public static bool[] joyKeyPressed;
	public static bool[] joyKeyDown;
	public static bool[] joyKeyUp;
	// Index into GameInput.joystickNames: 0 no controller, 1 any controller, 2.. joystick 1, 2, ...
	public static int joystickChoice;

	public static float GetAxisRaw(string axis)
	{
		// Every bound axis is a controller axis, so with no controller chosen they rest at 0.
		return joystickChoice > 0 ? Input.GetAxisRaw(axis) : 0f;
	}

	public static bool GetKey(KeyCode k) { k = Chosen(k); return k != KeyCode.None && Input.GetKey(k); }
	public static bool GetKeyDown(KeyCode k) { k = Chosen(k); return k != KeyCode.None && Input.GetKeyDown(k); }
	public static bool GetKeyUp(KeyCode k) { k = Chosen(k); return k != KeyCode.None && Input.GetKeyUp(k); }

	public static bool IsJoystick(KeyCode k) { return k >= KeyCode.JoystickButton0; }

	/// <summary>
	/// The key to read for k: keyboard keys as they are; any-joystick buttons moved 20 codes per
	/// stick to the chosen joystick (choice 2, Joystick 1, reads JoystickButton0 as 350); none at
	/// all while no controller is chosen.
	/// </summary>
	static KeyCode Chosen(KeyCode k)
	{
		if (!IsJoystick(k)) return k;
		if (joystickChoice <= 0) return KeyCode.None;
		return k <= KeyCode.JoystickButton19 ? k + (joystickChoice - 1) * 20 : k;
	}
}
