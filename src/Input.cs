/*
 * Defines bindable controls: a key binding that joins a primary key, an optional alternate key and
 * an optional joystick axis used as a button, and a named analog axis. Key bindings are read by
 * polling MyInput (Pressed, Down, Up) or inside IMGUI handling (the *Event methods). Joystick
 * edges arrive as one-shot flags, which those methods clear when they report them. KeyLabel and
 * KeyCodeFromLabel turn KeyCodes into short display labels and back.
 */
using System;
using UnityEngine;

[System.Serializable]
public class GameInputField : NoBoolean {
	public string label;
	public string description;
}

[System.Serializable]
public class GameInputKey : GameInputField {
	public KeyCode key;
	public KeyCode altKey;
	public string joyAxis;
	/// <summary>
	/// Sets which direction of joyAxis counts as a press: above +0.1 when true, below -0.1 when
	/// false.
	/// </summary>
	public bool joyAxisPositive;
	public bool joyAxisLastFrame;
	/// <summary>
	/// These are edge flags: Down and Up only read them, while the *Event methods clear them on
	/// first read so each edge is reported once.
	/// </summary>
	public bool joyAxisDown;
	public bool joyAxisUp;
	
	public GameInputKey(KeyCode k, KeyCode ak, string lbl, string desc) {
		label = lbl;
		key = k;
		altKey = ak;
		description = desc;
	}
	/// <summary>
	/// Binds a key plus a joystick axis; the alternate key is set to None.
	/// </summary>
	public GameInputKey(KeyCode k, string ja, bool japos, string lbl, string desc) {
		label = lbl;
		key = k;
		altKey = KeyCode.None;
		joyAxis = ja;
		joyAxisPositive = japos;
		description = desc;
	}
	public GameInputKey(KeyCode k, string lbl, string desc) {
		label = lbl;
		key = k;
		altKey = KeyCode.None;
		description = desc;
	}
	
	/// <summary>
	/// Drops any pending joystick flags for the alternate key, so a stale press is not reported by
	/// the next event check.
	/// </summary>
	public virtual void ClearEvents() {
		MyInput.joyKeyUp[(int)altKey] = false;
		MyInput.joyKeyDown[(int)altKey] = false;
	}
	
	/// <summary>
	/// Parses labels made by KeyLabel. For example, "C" gives KeyCode.A + 2, "J12" gives
	/// JoystickButton0 + 12 and "KP5" gives Keypad5. Letters must be upper case, and anything
	/// unmatched, including "", returns KeyCode.None.
	/// </summary>
	public static KeyCode KeyCodeFromLabel(string lbl) {
		if (lbl.Length == 1) {
			if (lbl[0] >= 'A' && lbl[0] <= 'Z')
				return KeyCode.A + (lbl[0] - 'A');
			else if (lbl[0] >= '0' && lbl[0] <= '9')
				return KeyCode.Alpha0 + (lbl[0] - '0');
			else if (lbl == ",")
				return KeyCode.Comma;
			else if (lbl == ".")
				return KeyCode.Period;
		} else {
			if (lbl.StartsWith("J") && lbl.Length >= 2 && lbl[1] >= '0' && lbl[1] <= '9')
				return KeyCode.JoystickButton0 + int.Parse(lbl.Substring(1));
			else if (lbl.StartsWith("KP") && lbl.Length == 3) {
				if (lbl[2] >= '0' && lbl[2] <= '9')
					return KeyCode.Keypad0 + int.Parse(lbl.Substring(2));
				else if (lbl == "KP.")
					return KeyCode.KeypadPeriod;
				else if (lbl == "KP/")
					return KeyCode.KeypadDivide;
				else if (lbl == "KP*")
					return KeyCode.KeypadMultiply;
				else if (lbl == "KP-")
					return KeyCode.KeypadMinus;
				else if (lbl == "KP+")
					return KeyCode.KeypadPlus;
				else if (lbl == "KP=")
					return KeyCode.KeypadEquals;
			}
		}
		// Named keys, and any input the branches above did not return, fall through to this table.
		return lbl == "Up" ? KeyCode.UpArrow :
		    lbl == "Down" ? KeyCode.DownArrow :
		    lbl == "Left" ? KeyCode.LeftArrow :
		    lbl == "Right" ? KeyCode.RightArrow :
		    lbl == "Ins" ? KeyCode.Insert :
		    lbl == "Home" ? KeyCode.Home :
		    lbl == "End" ? KeyCode.End :
		    lbl == "PgUp" ? KeyCode.PageUp :
		    lbl == "PgDn" ? KeyCode.PageDown :
		    lbl == "Tab" ? KeyCode.Tab :
		    lbl == "." ? KeyCode.Period :
		    lbl == "," ? KeyCode.Comma :
		    lbl == "Return" ? KeyCode.Return :
		    lbl == "Space" ? KeyCode.Space :
		    lbl == "Esc" ? KeyCode.Escape : KeyCode.None;
	}
	
	/// <summary>
	/// Alpha5 loses its "Alpha" prefix and becomes "5", Keypad7 becomes "KP7", and JoystickButton3
	/// becomes "J3". Keys outside the table, None included, give an empty string.
	/// </summary>
	public static string KeyLabel(KeyCode k) {
		var s = k.ToString();
		return k >= KeyCode.A && k <= KeyCode.Z ? s :
			k >= KeyCode.Alpha0 && k <= KeyCode.Alpha9 ? s.Substring(5) :
			k >= KeyCode.JoystickButton0 && k <= KeyCode.JoystickButton19 ? "J" + (k - KeyCode.JoystickButton0) :
			k >= KeyCode.Keypad0 && k <= KeyCode.Keypad9 ? "KP" + s.Substring(6) :
			k == KeyCode.KeypadPeriod ? "KP." :
			k == KeyCode.KeypadDivide ? "KP/" :
			k == KeyCode.KeypadMultiply ? "KP*" :
			k == KeyCode.KeypadMinus ? "KP-" :
			k == KeyCode.KeypadPlus ? "KP+" :
			k == KeyCode.KeypadEquals ? "KP=" :
			k == KeyCode.UpArrow ? "Up" :
			k == KeyCode.DownArrow ? "Down" :
			k == KeyCode.LeftArrow ? "Left" :
			k == KeyCode.RightArrow ? "Right" :
			k == KeyCode.Insert ? "Ins" :
			k == KeyCode.Home ? "Home" :
			k == KeyCode.End ? "End" :
			k == KeyCode.PageUp ? "PgUp" :
			k == KeyCode.PageDown ? "PgDn" :
			k == KeyCode.Tab ? "Tab" :
			k == KeyCode.Period ? "." :
			k == KeyCode.Comma ? "," :
			k == KeyCode.Return ? "Return" :
			k == KeyCode.Space ? "Space" :
			k == KeyCode.Escape ? "Esc" : String.Empty;
	}
	
	/// <summary>
	/// Builds text such as "[Space] or [J0]". With forJoysticks, the primary key shows only if
	/// MyInput.IsJoystick accepts it. A bound axis shows as "+Name" or "-Name" only for joysticks
	/// and replaces the alternate key. " or " appears only when both parts exist.
	/// </summary>
	public virtual string FullLabelText(bool forJoysticks) {
		var k = forJoysticks && !MyInput.IsJoystick(key) ? null : KeyLabel(key);
		if (!String.IsNullOrEmpty(k))
			k = "["+k+"]";
		string a = null;
		if (!String.IsNullOrEmpty(joyAxis)) {
			if (forJoysticks)
				a = (!joyAxisPositive ? "-" : "+") + joyAxis;
		} else if (!forJoysticks || MyInput.IsJoystick(altKey))
			a = KeyLabel(altKey);
		if (!String.IsNullOrEmpty(a))
			a = "["+a+"]";
		return (String.IsNullOrEmpty(k) ? String.Empty : k) +
			(String.IsNullOrEmpty(a) ? String.Empty :
				(String.IsNullOrEmpty(k) ? a : " or " + a));
	}
	
	/// <summary>
	/// Uses the texture from UI.KeyIcon for the primary key when there is one, else its text label.
	/// </summary>
	public virtual GUIContent KeyContent() {
		var img = UI.KeyIcon(key);
		return img ? new GUIContent(img) : new GUIContent(KeyLabel(key));
	}
	
	/// <summary>
	/// Holds while the axis is past 0.1 in the bound direction or either key is held. An alternate
	/// key of None is ignored.
	/// </summary>
	public virtual bool Pressed() {
		return (!String.IsNullOrEmpty(joyAxis) &&
			(joyAxisPositive ? MyInput.GetAxisRaw(joyAxis) > 0.1f :
				MyInput.GetAxisRaw(joyAxis) < -0.1f)) ||
			MyInput.GetKey(key) || (altKey != KeyCode.None && MyInput.GetKey(altKey));
	}
	
	/// <summary>
	/// Reads joyAxisDown without clearing it, so it stays true until an event method consumes it.
	/// </summary>
	public virtual bool Down() {
		return (!String.IsNullOrEmpty(joyAxis) && joyAxisDown) ||
			MyInput.GetKeyDown(key) || (altKey != KeyCode.None && MyInput.GetKeyDown(altKey));
	}
	
	/// <summary>
	/// An axis edge is taken first. Otherwise a joystick flag for the alternate key counts only
	/// during Repaint and is cleared there, so it fires once. Keyboard input matches a KeyDown
	/// event for either key.
	/// </summary>
	public virtual bool DownEvent() {
		if (!String.IsNullOrEmpty(joyAxis) && joyAxisDown) {
			joyAxisDown = false;
			return true;
		}
		var result = (Event.current.type == EventType.Repaint && MyInput.joyKeyDown[(int)altKey]) ||
			(Event.current.type == EventType.KeyDown && (Event.current.keyCode == key ||
				(altKey != KeyCode.None && Event.current.keyCode == altKey)));
		if (result && Event.current.type == EventType.Repaint)
			MyInput.joyKeyDown[(int)altKey] = false;
		return result;
	}
	
	/// <summary>
	/// Keyboard only: it ignores axes and joystick flags and consumes nothing.
	/// </summary>
	public virtual bool DownKeyEvent() {
		return Event.current.type == EventType.KeyDown && (Event.current.keyCode == key ||
			(altKey != KeyCode.None && Event.current.keyCode == altKey));
	}
	
	public virtual bool Up() {
		return (!String.IsNullOrEmpty(joyAxis) && joyAxisUp) ||
			MyInput.GetKeyUp(key) || (altKey != KeyCode.None && MyInput.GetKeyUp(altKey));
	}
	
	public virtual bool UpEvent() {
		if (!String.IsNullOrEmpty(joyAxis) && joyAxisUp) {
			joyAxisUp = false;
			return true;
		}
		// Escape is never matched against KeyUp events; its release counts only during Repaint,
		// via MyInput.GetKeyUp.
		if (key == KeyCode.Escape)
			return Event.current.type == EventType.Repaint &&
				(MyInput.GetKeyUp(key) || (altKey != KeyCode.None && MyInput.GetKeyUp(altKey)));
		var result = (Event.current.type == EventType.Repaint && MyInput.joyKeyUp[(int)altKey]) ||
			(Event.current.type == EventType.KeyUp && (Event.current.keyCode == key ||
				(altKey != KeyCode.None && Event.current.keyCode == altKey)));
		if (result && Event.current.type == EventType.Repaint)
			MyInput.joyKeyUp[(int)altKey] = false;
		return result;
	}
	
	/// <summary>
	/// Joystick-only release check: the axis edge comes first, then the alternate key's flag during
	/// Repaint, each cleared when reported. Keyboard events never match.
	/// </summary>
	public virtual bool UpJoystickEvent() {
		if (!String.IsNullOrEmpty(joyAxis) && joyAxisUp) {
			joyAxisUp = false;
			return true;
		}
		if (Event.current.type == EventType.Repaint && MyInput.joyKeyUp[(int)altKey]) {
			MyInput.joyKeyUp[(int)altKey] = false;
			return true;
		}
		return false;
	}
	
	public virtual bool DownJoystickEvent() {
		if (!String.IsNullOrEmpty(joyAxis) && joyAxisDown) {
			joyAxisDown = false;
			return true;
		}
		if (Event.current.type == EventType.Repaint && MyInput.joyKeyDown[(int)altKey]) {
			MyInput.joyKeyDown[(int)altKey] = false;
			return true;
		}
		return false;
	}
}

/// <summary>
/// An analog control read by name through MyInput.GetAxisRaw and negated when invert is set.
/// </summary>
[System.Serializable]
public class GameInputAxis : GameInputField {
	public string axisname;
	public bool invert;
	
	public GameInputAxis (string name, string lbl, string desc) {
		label = lbl;
		axisname = name;
		invert = false;
		description = desc;
	}
	
	public GameInputAxis (string name, bool inv, string lbl, string desc) {
		label = lbl;
		axisname = name;
		invert = inv;
		description = desc;
	}

	/// <summary>
	/// Collapses the value to -1, 0 or 1 with a ±0.01 dead zone: 0.5 gives 1, -0.005 gives 0, -0.3
	/// gives -1.
	/// </summary>
	public virtual int GetInt() {
		var f = Get();
		return (f >= -0.01f && f <= 0.01f) ? 0 : (f < 0 ? -1 : 1);
	}
	
	public virtual float Get() {
		var result = MyInput.GetAxisRaw(axisname);
		if (invert)
			result = -result;
		return result;
	}
}
