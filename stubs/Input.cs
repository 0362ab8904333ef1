// Stand-in for the Unity engine's input: key state and axes that the host sets for a frame (Host.Frame, Host.SetAxis), Event and KeyCode.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	// Keys given to Host.Frame are pressed during that frame: GetKeyDown and GetKey are true, and a
	// KeyDown event is queued for OnGUI. A key held in the last frame and not given now reads GetKeyUp,
	// with a KeyUp event (queued before the KeyDowns). No joysticks unless Host.joystickNames names some.
	public static class Input
	{
		static List<KeyCode> held = new List<KeyCode>(), down = new List<KeyCode>(), up = new List<KeyCode>();
		internal static Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static List<Event> events = new List<Event>();

		internal static void NewFrame(KeyCode[] keys)
		{
			up = new List<KeyCode>();
			foreach (KeyCode k in held) if (Array.IndexOf(keys, k) < 0) up.Add(k);
			// Every key given is down in this frame even if it was held in the last one, so a key
			// held across frames reads GetKeyDown again each frame; Unity reports GetKeyDown only
			// in the frame the key goes down.
			down = new List<KeyCode>(keys);
			held = down;
			events.Clear();
			bool shift = GetKey(KeyCode.LeftShift) || GetKey(KeyCode.RightShift);
			foreach (KeyCode k in up) events.Add(new Event { type = EventType.KeyUp, keyCode = k, shift = shift });
			foreach (KeyCode k in down) events.Add(new Event { type = EventType.KeyDown, keyCode = k, shift = shift, character = Character(k, shift) });
		}

		internal static void Reset()
		{
			held = new List<KeyCode>();
			down = held;
			up = held;
			axes.Clear();
			events.Clear();
		}

		static char Character(KeyCode k, bool shift)
		{
			if (k >= KeyCode.A && k <= KeyCode.Z && shift) return (char)('A' + (k - KeyCode.A));
			if (k >= KeyCode.Keypad0 && k <= KeyCode.Keypad9) return (char)('0' + (k - KeyCode.Keypad0));
			return (int)k >= 32 && (int)k < 127 ? (char)k : '\0';
		}

		public static bool anyKey { get { return held.Count > 0; } }
		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
		/// <summary>
		/// An axis name that was never set with Host.SetAxis reads 0 in this stub, unlike Unity,
		/// which throws an ArgumentException for an axis that is not defined in the input settings.
		/// </summary>
		public static float GetAxisRaw(string axisName) { float v; return axes.TryGetValue(axisName, out v) ? v : 0; }
		public static string[] GetJoystickNames() { return (string[])Host.joystickNames.Clone(); }
	}

	public enum EventType
	{
		MouseDown = 0,
		MouseUp = 1,
		MouseDrag = 3,
		KeyDown = 4,
		KeyUp = 5,
		ScrollWheel = 6,
		Repaint = 7,
		Layout = 8,
		Ignore = 11,
		Used = 12,
	}

	// The event that OnGUI handles. Outside OnGUI it is an Ignore event. There is no mouse: the mouse
	// position is far off every rect.
	public class Event
	{
		public static Event current { get; set; } = new Event { type = EventType.Ignore };
		public EventType type { get; set; }
		public KeyCode keyCode { get; set; }
		public char character { get; set; }
		public bool shift { get; set; }
		public Vector2 mousePosition { get; set; } = new Vector2(-10000, -10000);
		public void Use() { type = EventType.Used; }
	}

	// Unity's key names and numbers.
	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, Comma = 44, Period = 46, Delete = 127,
		Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
		A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109,
		N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
		Keypad0 = 256, Keypad1 = 257, Keypad2 = 258, Keypad3 = 259, Keypad4 = 260, Keypad5 = 261, Keypad6 = 262, Keypad7 = 263, Keypad8 = 264, Keypad9 = 265,
		KeypadPeriod = 266, KeypadDivide = 267, KeypadMultiply = 268, KeypadMinus = 269, KeypadPlus = 270, KeypadEnter = 271, KeypadEquals = 272,
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Insert = 277, Home = 278, End = 279, PageUp = 280, PageDown = 281,
		RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308,
		JoystickButton0 = 330, JoystickButton1 = 331, JoystickButton2 = 332, JoystickButton3 = 333, JoystickButton4 = 334, JoystickButton5 = 335, JoystickButton6 = 336, JoystickButton7 = 337, JoystickButton8 = 338, JoystickButton9 = 339,
		JoystickButton10 = 340, JoystickButton11 = 341, JoystickButton12 = 342, JoystickButton13 = 343, JoystickButton14 = 344, JoystickButton15 = 345, JoystickButton16 = 346, JoystickButton17 = 347, JoystickButton18 = 348, JoystickButton19 = 349,
		Joystick1Button0 = 350, Joystick1Button1 = 351, Joystick1Button2 = 352, Joystick1Button3 = 353, Joystick1Button4 = 354, Joystick1Button5 = 355, Joystick1Button6 = 356, Joystick1Button7 = 357, Joystick1Button8 = 358, Joystick1Button9 = 359,
		Joystick1Button10 = 360, Joystick1Button11 = 361, Joystick1Button12 = 362, Joystick1Button13 = 363, Joystick1Button14 = 364, Joystick1Button15 = 365, Joystick1Button16 = 366, Joystick1Button17 = 367, Joystick1Button18 = 368, Joystick1Button19 = 369,
		Joystick2Button0 = 370, Joystick2Button1 = 371, Joystick2Button2 = 372, Joystick2Button3 = 373, Joystick2Button4 = 374, Joystick2Button5 = 375, Joystick2Button6 = 376, Joystick2Button7 = 377, Joystick2Button8 = 378, Joystick2Button9 = 379,
		Joystick2Button10 = 380, Joystick2Button11 = 381, Joystick2Button12 = 382, Joystick2Button13 = 383, Joystick2Button14 = 384, Joystick2Button15 = 385, Joystick2Button16 = 386, Joystick2Button17 = 387, Joystick2Button18 = 388, Joystick2Button19 = 389,
		Joystick3Button0 = 390, Joystick3Button1 = 391, Joystick3Button2 = 392, Joystick3Button3 = 393, Joystick3Button4 = 394, Joystick3Button5 = 395, Joystick3Button6 = 396, Joystick3Button7 = 397, Joystick3Button8 = 398, Joystick3Button9 = 399,
		Joystick3Button10 = 400, Joystick3Button11 = 401, Joystick3Button12 = 402, Joystick3Button13 = 403, Joystick3Button14 = 404, Joystick3Button15 = 405, Joystick3Button16 = 406, Joystick3Button17 = 407, Joystick3Button18 = 408, Joystick3Button19 = 409,
		Joystick4Button0 = 410, Joystick4Button1 = 411, Joystick4Button2 = 412, Joystick4Button3 = 413, Joystick4Button4 = 414, Joystick4Button5 = 415, Joystick4Button6 = 416, Joystick4Button7 = 417, Joystick4Button8 = 418, Joystick4Button9 = 419,
		Joystick4Button10 = 420, Joystick4Button11 = 421, Joystick4Button12 = 422, Joystick4Button13 = 423, Joystick4Button14 = 424, Joystick4Button15 = 425, Joystick4Button16 = 426, Joystick4Button17 = 427, Joystick4Button18 = 428, Joystick4Button19 = 429,
	}
}
