using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class UI : MonoBehaviour
{
	public static bool mobile;
	public static string supplier;
	public static bool useControllerIcons;
	public static float screenHeight;
	public static GUIStyle labelRightStyle;
	public static GUIStyle labelCenterStyle;
	public static GUIStyle toolButtonStyle;
	private static string mdid;
	public GameInput input;
	public GUISkin skin;
	public GUIStyle labelCenterWrapStyle;
	public GUIStyle classChoiceStyle;
	public string storeUrl;
	public Texture tickIcon;
	public Texture2D crossOutIcon;
	public Texture shiftKeyIcon;
	public Texture backspaceKeyIcon;
	public Texture cycleIcon;
	public Color unimportantMapIconColor;
	public bool adminOnMyDevices;
	private ResourcesObject htmlImageObject;
	public static bool OnScreen(Vector3 pos) { throw new System.NotImplementedException(); }
	public static Texture2D KeyIcon(KeyCode k) { throw new System.NotImplementedException(); }
	public static GUIContent JoyAxisContent(string axis, bool positive) { throw new System.NotImplementedException(); }
	public bool LoggedIn() { throw new System.NotImplementedException(); }
	public void GoInto(Menu m) { throw new System.NotImplementedException(); }
	public void OpenURL(string url, bool flag) { throw new System.NotImplementedException(); }
	public Texture BusyIcon() { throw new System.NotImplementedException(); }
}
