using UnityEngine;

/// <summary>
/// The UI's settings, styles and icons, and its links to the platform: sign-in, store, web pages.
/// (The dialogs and the UI's frame are in UIDialogs.cs.)
/// </summary>
public partial class UI : MonoBehaviour
{
	// Set by the build: a touch device, and the store the game is sold through (e.g. "Desura").
	public static bool mobile;
	public static string supplier;
	public static bool useControllerIcons;
	// GUI height in pixels; the stand-in has no screen, so a common window height.
	public static float screenHeight = 600;
	private static string mdid;
	public GameInput input = new GameInput();
	public GUISkin skin;
	public GUIStyle labelCenterWrapStyle;
	public GUIStyle classChoiceStyle;
	public string storeUrl;
	public Texture tickIcon;
	public Texture2D crossOutIcon;
	public Texture shiftKeyIcon;
	public Texture backspaceKeyIcon;
	public Texture cycleIcon;
	// The frames of the busy spinner.
	public Texture[] busyIcons;
	public Color unimportantMapIconColor;
	public bool adminOnMyDevices;
	private ResourcesObject htmlImageObject;
	// The menu the player went into.
	public Menu menu;

	public static GUIStyle labelRightStyle { get { return SkinStyle("LabelRight"); } }
	public static GUIStyle labelCenterStyle { get { return SkinStyle("LabelCenter"); } }
	public static GUIStyle toolButtonStyle { get { return SkinStyle("ToolButton"); } }

	// The UI's skin's style of that name, else the current skin's.
	static GUIStyle SkinStyle(string name)
	{
		return (instance && instance.skin ? instance.skin : GUI.skin).GetStyle(name);
	}

	// Half the view's width in world units: the camera follows the player along x.
	const float viewHalfWidth = 8f;

	public static bool OnScreen(Vector3 pos)
	{
		return Player.creature && Mathf.Abs(pos.x - Player.creature.transform.position.x) <= viewHalfWidth;
	}

	/// <summary>
	/// A controller button's icon while controller icons are on, else null and its label is shown.
	/// Icons are named by the label, e.g. "J3".
	/// </summary>
	public static Texture2D KeyIcon(KeyCode k)
	{
		if (!useControllerIcons || !MyInput.IsJoystick(k)) return null;
		string label = GameInputKey.KeyLabel(k);
		return label.Length > 0 ? GeneratedIcons.Get(label) : null;
	}

	/// <summary>
	/// One half of a controller axis, e.g. "+JA5", as its icon while controller icons are on.
	/// </summary>
	public static GUIContent JoyAxisContent(string axis, bool positive)
	{
		string label = (positive ? "+" : "-") + axis;
		Texture2D icon = useControllerIcons ? GeneratedIcons.Get(label) : null;
		return icon ? new GUIContent(icon) : new GUIContent(label);
	}

	public virtual bool LoggedIn() { return SignIn.signedIn; }

	public virtual void GoInto(Menu m) { menu = m; input.SetInitialFocus(0); input.SetFocus(0); }

	/// <summary>
	/// Opens a web page in the player's browser. The callers do not show what the flag changes;
	/// either way the page is opened.
	/// </summary>
	public virtual void OpenURL(string url, bool flag)
	{
		if (!string.IsNullOrEmpty(url)) Application.OpenURL(url);
	}

	public virtual Texture BusyIcon()
	{
		if (busyIcons == null || busyIcons.Length == 0) return null;
		// Ten frames a second.
		return busyIcons[(int)(Time.realtimeSinceStartup * 10) % busyIcons.Length];
	}
}
