// Stand-in for the Unity engine's immediate-mode GUI (IMGUI): no drawing and no mouse; texts drawn in the Repaint pass become the host's screen lines.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	// Screen lines (Host.screen), one per control drawn in the Repaint pass:
	//   Label: the text          Button: "[text]"
	//   Toggle: "[x] text" / "[ ] text"   PasswordField: "{***}" (masked)
	//   HorizontalSlider: "<value>"   an image without text: "(texture name)"; empty labels are left out.
	// A text is one line even when it holds newlines. The control with the keyboard focus is marked "> ".
	// Buttons return false, toggles their value, a password field its text: choices come through the keyboard.
	public class GUI
	{
		static GUISkin defaultSkin = new GUISkin(), current;
		internal static string nextName, focusName;
		internal static int ids, rows;
		internal static Rect lastRect;
		static Dictionary<string, int> named = new Dictionary<string, int>();

		public static bool enabled { get; set; } = true;
		public static Color color { get; set; } = Color.white;
		// Reset to the default skin before each OnGUI, as in Unity.
		public static GUISkin skin { get { return current ? current : defaultSkin; } set { current = value; } }

		internal static void Reset()
		{
			defaultSkin = new GUISkin();
			current = null;
			enabled = true;
			color = Color.white;
			focusName = null;
			GUIUtility.Reset();
			BeginPass();
		}
		internal static void BeginPass()
		{
			ids = 0;
			rows = 0;
			nextName = null;
			named.Clear();
		}
		internal static void EndPass()
		{
			if (focusName != null && !named.ContainsKey(focusName)) GUIUtility.kb = 0;
		}

		// Every control takes an id and a row of 20 pixels (the rect GetLastRect returns).
		internal static void Draw(string line, bool control)
		{
			int id = ++ids;
			lastRect = new Rect(0, rows++ * 20, 200, 20);
			// A control named by SetNextControlName holds the keyboard focus when that name has it.
			if (control) {
				if (nextName != null) {
					named[nextName] = id;
					if (nextName == focusName) {
						GUIUtility.kb = id;
						if (line != null) line = "> " + line;
					}
				}
				nextName = null;
			}
			if (line != null && Event.current.type == EventType.Repaint) Host.screen.Add(line);
		}
		internal static string Text(GUIContent c)
		{
			if (c == null) return "";
			if (!string.IsNullOrEmpty(c.text)) return c.text;
			return c.image ? "(" + c.image.name + ")" : "";
		}
		internal static void DoLabel(GUIContent c) { string s = Text(c); Draw(s.Length > 0 ? s : null, false); }
		internal static bool DoButton(GUIContent c) { Draw("[" + Text(c) + "]", true); return false; }
		internal static bool DoToggle(bool value, GUIContent c) { Draw((value ? "[x] " : "[ ] ") + Text(c), true); return value; }
		internal static string DoField(string text, string shown) { Draw("{" + shown + "}", true); return text; }

		public static void SetNextControlName(string name) { nextName = name; }
		public static string GetNameOfFocusedControl() { return focusName ?? ""; }
		public static void FocusControl(string name)
		{
			int id;
			focusName = name;
			GUIUtility.kb = name != null && named.TryGetValue(name, out id) ? id : 0;
		}

		public static void Label(Rect position, string text, GUIStyle style) { DoLabel(new GUIContent(text)); }
		public static bool Button(Rect position, string text, GUIStyle style) { return DoButton(new GUIContent(text)); }
	}

	public class GUILayout
	{
		public static void Label(string text, params GUILayoutOption[] options) { GUI.DoLabel(new GUIContent(text)); }
		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { GUI.DoLabel(new GUIContent(text)); }
		public static void Label(Texture image, params GUILayoutOption[] options) { GUI.DoLabel(new GUIContent(image)); }
		public static void Label(Texture image, GUIStyle style, params GUILayoutOption[] options) { GUI.DoLabel(new GUIContent(image)); }


		public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) { return GUI.DoButton(new GUIContent(text)); }
		public static bool Button(GUIContent content, GUIStyle style, params GUILayoutOption[] options) { return GUI.DoButton(content); }
		public static bool Button(Texture image, GUIStyle style, params GUILayoutOption[] options) { return GUI.DoButton(new GUIContent(image)); }

		public static bool Toggle(bool value, string text, GUIStyle style, params GUILayoutOption[] options) { return GUI.DoToggle(value, new GUIContent(text)); }
		public static bool Toggle(bool value, GUIContent content, GUIStyle style, params GUILayoutOption[] options) { return GUI.DoToggle(value, content); }
		public static bool Toggle(bool value, Texture image, GUIStyle style, params GUILayoutOption[] options) { return GUI.DoToggle(value, new GUIContent(image)); }

		public static string PasswordField(string password, char maskChar, int maxLength, GUIStyle style, params GUILayoutOption[] options) { return GUI.DoField(password, new string(maskChar, (password ?? "").Length)); }

		public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options) { GUI.Draw("<" + value.ToString("0.##", CultureInfo.InvariantCulture) + ">", true); return value; }
		public static float HorizontalSlider(float value, float leftValue, float rightValue, GUIStyle slider, GUIStyle thumb, params GUILayoutOption[] options) { return HorizontalSlider(value, leftValue, rightValue); }

		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static void BeginVertical(params GUILayoutOption[] options) { }
		public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options) { }
		public static void EndVertical() { }
		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }
		public static void EndScrollView() { }
		public static void Space(float pixels) { }
		public static void FlexibleSpace() { }

		public static GUILayoutOption Width(float width) { return new GUILayoutOption("Width", width); }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption("Height", height); }
		public static GUILayoutOption ExpandWidth(bool expand) { return new GUILayoutOption("ExpandWidth", expand ? 1 : 0); }
	}

	public class GUILayoutOption
	{
		internal string kind;
		internal float value;
		internal GUILayoutOption(string kind, float value) { this.kind = kind; this.value = value; }
	}

	public class GUILayoutUtility
	{
		public static Rect GetLastRect() { return GUI.lastRect; }
	}

	public class GUIUtility
	{
		internal static int kb;
		static Dictionary<(Type, int), object> states = new Dictionary<(Type, int), object>();

		// The id of the control that has the keyboard focus, 0 for none.
		public static int keyboardControl { get { return kb; } set { kb = value; if (value == 0) GUI.focusName = null; } }
		public static int hotControl { get; set; }
		// One state object (e.g. a TextEditor) per type and control id, kept across frames.
		public static object GetStateObject(Type t, int controlID)
		{
			object state;
			if (!states.TryGetValue((t, controlID), out state)) states[(t, controlID)] = state = Activator.CreateInstance(t);
			return state;
		}
		internal static void Reset()
		{
			kb = 0;
			hotControl = 0;
			states.Clear();
		}
	}

	public class GUIContent
	{
		public string text { get; set; }
		public Texture image { get; set; }
		public string tooltip { get; set; }
		public GUIContent(string text) { this.text = text; tooltip = ""; }
		public GUIContent(Texture image) : this("") { this.image = image; }
		public GUIContent(string text, Texture image) : this(text) { this.image = image; }
	}

	public class GUIStyleState
	{
		public Texture2D background { get; set; }
		public Color textColor { get; set; } = Color.black;
	}

	public class GUIStyle
	{
		public string name { get; set; }
		public GUIStyleState normal { get; set; }
		public GUIStyleState hover { get; set; }
		public GUIStyleState active { get; set; }
		public GUIStyleState focused { get; set; }
		public GUIStyleState onNormal { get; set; }
		public GUIStyleState onHover { get; set; }
		public GUIStyleState onActive { get; set; }
		public GUIStyleState onFocused { get; set; }
		public int fontSize { get; set; }
		public bool wordWrap { get; set; }

		public GUIStyle() : this(null) { }
		// A copy: the states are copied too, so changing the copy leaves the original as it was.
		public GUIStyle(GUIStyle other)
		{
			name = other == null ? "" : other.name;
			normal = Copy(other == null ? null : other.normal);
			hover = Copy(other == null ? null : other.hover);
			active = Copy(other == null ? null : other.active);
			focused = Copy(other == null ? null : other.focused);
			onNormal = Copy(other == null ? null : other.onNormal);
			onHover = Copy(other == null ? null : other.onHover);
			onActive = Copy(other == null ? null : other.onActive);
			onFocused = Copy(other == null ? null : other.onFocused);
			if (other != null) { fontSize = other.fontSize; wordWrap = other.wordWrap; }
		}
		static GUIStyleState Copy(GUIStyleState s) { return s == null ? new GUIStyleState() : new GUIStyleState { background = s.background, textColor = s.textColor }; }

		// A style name stands for the current skin's style of that name.
		public static implicit operator GUIStyle(string str) { return str == null ? null : GUI.skin.GetStyle(str); }
	}

	public class GUISettings
	{
		public Color cursorColor { get; set; } = Color.white;
	}

	public class GUISkin : Object
	{
		Dictionary<string, GUIStyle> styles = new Dictionary<string, GUIStyle>(StringComparer.OrdinalIgnoreCase);
		public GUISettings settings { get; } = new GUISettings();

		public GUIStyle button { get { return GetStyle("button"); } set { styles["button"] = value; } }
		public GUIStyle toggle { get { return GetStyle("toggle"); } set { styles["toggle"] = value; } }
		public GUIStyle textField { get { return GetStyle("textfield"); } set { styles["textfield"] = value; } }
		public GUIStyle textArea { get { return GetStyle("textarea"); } set { styles["textarea"] = value; } }
		public GUIStyle horizontalSlider { get { return GetStyle("horizontalslider"); } set { styles["horizontalslider"] = value; } }
		public GUIStyle horizontalSliderThumb { get { return GetStyle("horizontalsliderthumb"); } set { styles["horizontalsliderthumb"] = value; } }

		// The style of that name (case ignored), made when missing.
		public GUIStyle GetStyle(string styleName)
		{
			GUIStyle s;
			if (!styles.TryGetValue(styleName, out s)) styles[styleName] = s = new GUIStyle { name = styleName };
			return s;
		}
	}

	public class TextEditor
	{
		public int pos;
		public int selectPos;
	}

	public enum TouchScreenKeyboardType { Default = 0, ASCIICapable = 1, NumbersAndPunctuation = 2, URL = 3, NumberPad = 4, PhonePad = 5, NamePhonePad = 6, EmailAddress = 7 }

	// The on-screen keyboard: what it holds is set by whoever plays the user.
	public class TouchScreenKeyboard
	{
		public string text { get; set; }
		public bool done { get; set; }
		public bool active { get; set; }
		public static TouchScreenKeyboard Open(string text) { return Open(text, TouchScreenKeyboardType.Default, true, false); }
		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline)
		{
			return new TouchScreenKeyboard { text = text ?? "", active = true };
		}
	}
}
