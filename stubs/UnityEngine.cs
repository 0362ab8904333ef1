using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		public string name { get; set; }
		public static implicit operator bool(Object exists) { throw new System.NotImplementedException(); }
		public static bool operator ==(Object x, Object y) { throw new System.NotImplementedException(); }
		public static bool operator !=(Object x, Object y) { throw new System.NotImplementedException(); }
		public static Object Instantiate(Object original) { throw new System.NotImplementedException(); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { throw new System.NotImplementedException(); }
		public static void Destroy(Object obj) { throw new System.NotImplementedException(); }
		public static void DontDestroyOnLoad(Object target) { throw new System.NotImplementedException(); }
	}

	public class Component : Object
	{
		public Transform transform { get; set; }
		public GameObject gameObject { get; set; }
		public Renderer renderer { get; set; }
		public Animation animation { get; set; }
		public T GetComponent<T>() { throw new System.NotImplementedException(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { throw new System.NotImplementedException(); }
	}

	public class Behaviour : Component
	{
		public bool enabled { get; set; }
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) { throw new System.NotImplementedException(); }
	}

	public class GameObject : Object
	{
		public Transform transform { get; set; }
		public int layer { get; set; }
		public bool activeSelf { get; set; }
		public bool activeInHierarchy { get; set; }
		public void SetActive(bool value) { throw new System.NotImplementedException(); }
		public T GetComponent<T>() { throw new System.NotImplementedException(); }
		public T[] GetComponentsInChildren<T>() { throw new System.NotImplementedException(); }
		public void SendMessage(string methodName, object value) { throw new System.NotImplementedException(); }
		public static GameObject Find(string name) { throw new System.NotImplementedException(); }
	}

	public class Transform : Component
	{
		public Vector3 position { get; set; }
		public Quaternion rotation { get; set; }
		public Quaternion localRotation { get; set; }
		public Vector3 localScale { get; set; }
		public Vector3 forward { get; set; }
		public Transform parent { get; set; }
		public Transform Find(string name) { throw new System.NotImplementedException(); }
		public Vector3 TransformPoint(Vector3 position) { throw new System.NotImplementedException(); }
		public Vector3 TransformDirection(Vector3 direction) { throw new System.NotImplementedException(); }
	}

	public struct Vector2
	{
		public Vector2(float x, float y) { }
		public static Vector2 zero { get; set; }
		public static Vector2 operator +(Vector2 a, Vector2 b) { throw new System.NotImplementedException(); }
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;
		public Vector3(float x, float y, float z) { }
		public float magnitude { get; set; }
		public float sqrMagnitude { get; set; }
		public static Vector3 zero { get; set; }
		public static Vector3 forward { get; set; }
		public static Vector3 down { get; set; }
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { throw new System.NotImplementedException(); }
		public static Vector3 operator +(Vector3 a, Vector3 b) { throw new System.NotImplementedException(); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { throw new System.NotImplementedException(); }
		public static Vector3 operator *(Vector3 a, float d) { throw new System.NotImplementedException(); }
		public static bool operator ==(Vector3 a, Vector3 b) { throw new System.NotImplementedException(); }
		public static bool operator !=(Vector3 a, Vector3 b) { throw new System.NotImplementedException(); }
	}

	public struct Quaternion
	{
		public static Quaternion identity { get; set; }
		public static Quaternion Euler(Vector3 euler) { throw new System.NotImplementedException(); }
		public static Quaternion Slerp(Quaternion a, Quaternion b, float t) { throw new System.NotImplementedException(); }
		public static Quaternion operator *(Quaternion lhs, Quaternion rhs) { throw new System.NotImplementedException(); }
	}

	public struct Color
	{
		public float a;
		public Color(float r, float g, float b) { }
		public Color(float r, float g, float b, float a) { }
		public static Color green { get; set; }
		public static Color red { get; set; }
	}

	public struct Rect
	{
		public bool Contains(Vector2 point) { throw new System.NotImplementedException(); }
	}

	public static class Mathf
	{
		public static float Abs(float f) { throw new System.NotImplementedException(); }
		public static float Min(float a, float b) { throw new System.NotImplementedException(); }
		public static float Lerp(float a, float b, float t) { throw new System.NotImplementedException(); }
		public static int CeilToInt(float f) { throw new System.NotImplementedException(); }
		public static int FloorToInt(float f) { throw new System.NotImplementedException(); }
		public static int RoundToInt(float f) { throw new System.NotImplementedException(); }
	}

	public class Texture : Object
	{
	}

	public class Texture2D : Texture
	{
	}

	public class Material : Object
	{
		public Texture mainTexture { get; set; }
	}

	public class Renderer : Component
	{
		public Material material { get; set; }
		public Material sharedMaterial { get; set; }
	}

	public class TextAsset : Object
	{
		public string text { get; set; }
	}

	public class Light : Behaviour
	{
	}

	public class AnimationClip : Object
	{
	}

	public class AnimationState
	{
		public bool enabled { get; set; }
		public float weight { get; set; }
		public float time { get; set; }
		public float speed { get; set; }
		public int layer { get; set; }
	}

	public class Animation : Behaviour
	{
		public AnimationClip clip { get; set; }
		public AnimationState this[string name] { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
		public bool Play(string animation) { throw new System.NotImplementedException(); }
		public void Sample() { throw new System.NotImplementedException(); }
	}

	public class ParticleSystem : Component
	{
		public int particleCount { get; set; }
		public bool enableEmission { get; set; }
	}

	public class Rigidbody : Component
	{
		public Vector3 angularVelocity { get; set; }
		public bool isKinematic { get; set; }
	}

	public class ConstantForce : Behaviour
	{
	}

	public class Collider : Component
	{
	}

	public class Collision
	{
		public GameObject gameObject { get; set; }
	}

	public struct RaycastHit
	{
		public float distance { get; set; }
	}

	public static class Physics
	{
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) { throw new System.NotImplementedException(); }
	}

	public static class Gizmos
	{
		public static Color color { get; set; }
		public static void DrawCube(Vector3 center, Vector3 size) { throw new System.NotImplementedException(); }
	}

	public static class Debug
	{
		public static void Log(object message) { throw new System.NotImplementedException(); }
		public static void LogError(object message) { throw new System.NotImplementedException(); }
	}

	public static class Resources
	{
		public static Object Load(string path) { throw new System.NotImplementedException(); }
		public static void UnloadAsset(Object assetToUnload) { throw new System.NotImplementedException(); }
	}

	public static class Application
	{
		public static void LoadLevel(int index) { throw new System.NotImplementedException(); }
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier { get; set; }
		public static string operatingSystem { get; set; }
	}

	public static class PlayerPrefs
	{
		public static void SetInt(string key, int value) { throw new System.NotImplementedException(); }
		public static int GetInt(string key, int defaultValue) { throw new System.NotImplementedException(); }
		public static void SetString(string key, string value) { throw new System.NotImplementedException(); }
		public static string GetString(string key) { throw new System.NotImplementedException(); }
	}

	public static class Time
	{
		public static float deltaTime { get; set; }
		public static float realtimeSinceStartup { get; set; }
	}

	public static class Input
	{
		public static bool anyKey { get; set; }
		public static bool GetKey(KeyCode key) { throw new System.NotImplementedException(); }
		public static bool GetKeyDown(KeyCode key) { throw new System.NotImplementedException(); }
		public static bool GetKeyUp(KeyCode key) { throw new System.NotImplementedException(); }
		public static string[] GetJoystickNames() { throw new System.NotImplementedException(); }
	}

	public class YieldInstruction
	{
	}

	public class Coroutine : YieldInstruction
	{
	}

	public class WaitForSeconds : YieldInstruction
	{
		public WaitForSeconds(float seconds) { }
	}

	public class WaitForEndOfFrame : YieldInstruction
	{
	}

	public class PropertyAttribute : Attribute
	{
	}

	public class MultilineAttribute : PropertyAttribute
	{
	}

	public class Event
	{
		public static Event current { get; set; }
		public EventType type { get; set; }
		public KeyCode keyCode { get; set; }
		public bool shift { get; set; }
		public Vector2 mousePosition { get; set; }
		public void Use() { throw new System.NotImplementedException(); }
	}

	public class GUILayoutOption
	{
	}

	public class GUIStyleState
	{
		public Texture2D background { get; set; }
		public Color textColor { get; set; }
	}

	public class GUIStyle
	{
		public GUIStyle(GUIStyle other) { }
		public static implicit operator GUIStyle(string str) { throw new System.NotImplementedException(); }
		public string name { get; set; }
		public GUIStyleState normal { get; set; }
		public GUIStyleState active { get; set; }
		public GUIStyleState focused { get; set; }
		public GUIStyleState onNormal { get; set; }
		public GUIStyleState onActive { get; set; }
		public GUIStyleState onFocused { get; set; }
	}

	public class GUIContent
	{
		public GUIContent(string text) { }
		public GUIContent(Texture image) { }
		public string text { get; set; }
	}

	public class GUISettings
	{
		public Color cursorColor { get; set; }
	}

	public class GUISkin : Object
	{
		public GUIStyle button { get; set; }
		public GUIStyle toggle { get; set; }
		public GUIStyle textField { get; set; }
		public GUIStyle textArea { get; set; }
		public GUIStyle horizontalSlider { get; set; }
		public GUIStyle horizontalSliderThumb { get; set; }
		public GUISettings settings { get; set; }
		public GUIStyle GetStyle(string styleName) { throw new System.NotImplementedException(); }
	}

	public class GUI
	{
		public static bool enabled { get; set; }
		public static GUISkin skin { get; set; }
		public static bool Button(Rect position, string text, GUIStyle style) { throw new System.NotImplementedException(); }
		public static void Label(Rect position, string text, GUIStyle style) { throw new System.NotImplementedException(); }
		public static void SetNextControlName(string name) { throw new System.NotImplementedException(); }
		public static string GetNameOfFocusedControl() { throw new System.NotImplementedException(); }
		public static void FocusControl(string name) { throw new System.NotImplementedException(); }
	}

	public class GUILayout
	{
		public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) { throw new System.NotImplementedException(); }
		public static bool Button(GUIContent content, GUIStyle style, params GUILayoutOption[] options) { throw new System.NotImplementedException(); }
		public static bool Button(Texture image, GUIStyle style, params GUILayoutOption[] options) { throw new System.NotImplementedException(); }
		public static void Label(string text, params GUILayoutOption[] options) { throw new System.NotImplementedException(); }
		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { throw new System.NotImplementedException(); }
		public static void Label(Texture image, GUIStyle style, params GUILayoutOption[] options) { throw new System.NotImplementedException(); }
		public static bool Toggle(bool value, string text, GUIStyle style, params GUILayoutOption[] options) { throw new System.NotImplementedException(); }
		public static bool Toggle(bool value, GUIContent content, GUIStyle style, params GUILayoutOption[] options) { throw new System.NotImplementedException(); }
		public static bool Toggle(bool value, Texture image, GUIStyle style, params GUILayoutOption[] options) { throw new System.NotImplementedException(); }
		public static float HorizontalSlider(float value, float leftValue, float rightValue, GUIStyle slider, GUIStyle thumb, params GUILayoutOption[] options) { throw new System.NotImplementedException(); }
		public static string PasswordField(string password, char maskChar, int maxLength, GUIStyle style, params GUILayoutOption[] options) { throw new System.NotImplementedException(); }
		public static void BeginHorizontal(params GUILayoutOption[] options) { throw new System.NotImplementedException(); }
		public static void EndHorizontal() { throw new System.NotImplementedException(); }
		public static void BeginVertical(params GUILayoutOption[] options) { throw new System.NotImplementedException(); }
		public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options) { throw new System.NotImplementedException(); }
		public static void EndVertical() { throw new System.NotImplementedException(); }
		public static void Space(float pixels) { throw new System.NotImplementedException(); }
		public static void FlexibleSpace() { throw new System.NotImplementedException(); }
		public static GUILayoutOption Width(float width) { throw new System.NotImplementedException(); }
		public static GUILayoutOption Height(float height) { throw new System.NotImplementedException(); }
		public static GUILayoutOption ExpandWidth(bool expand) { throw new System.NotImplementedException(); }
	}

	public class GUILayoutUtility
	{
		public static Rect GetLastRect() { throw new System.NotImplementedException(); }
	}

	public class GUIUtility
	{
		public static int keyboardControl { get; set; }
		public static object GetStateObject(Type t, int controlID) { throw new System.NotImplementedException(); }
	}

	public class TextEditor
	{
		public int pos;
		public int selectPos;
	}

	public class TouchScreenKeyboard
	{
		public static TouchScreenKeyboard Open(string text) { throw new System.NotImplementedException(); }
		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline) { throw new System.NotImplementedException(); }
		public string text { get; set; }
		public bool done { get; set; }
	}

	public enum EventType
	{
		KeyDown = 4,
		KeyUp = 5,
		Repaint = 7,
		Layout = 8,
	}

	public enum TouchScreenKeyboardType
	{
		Default,
	}

	public enum KeyCode
	{
		None = 0,
		Tab = 9,
		Return = 13,
		Escape = 27,
		Space = 32,
		Comma = 44,
		Period = 46,
		Alpha0 = 48,
		Alpha1 = 49,
		Alpha2 = 50,
		Alpha3 = 51,
		Alpha4 = 52,
		Alpha5 = 53,
		Alpha6 = 54,
		Alpha7 = 55,
		Alpha8 = 56,
		Alpha9 = 57,
		A = 97,
		B = 98,
		C = 99,
		D = 100,
		E = 101,
		F = 102,
		G = 103,
		H = 104,
		I = 105,
		J = 106,
		K = 107,
		L = 108,
		M = 109,
		N = 110,
		O = 111,
		P = 112,
		Q = 113,
		R = 114,
		S = 115,
		T = 116,
		U = 117,
		V = 118,
		W = 119,
		X = 120,
		Y = 121,
		Z = 122,
		Keypad0 = 256,
		Keypad1 = 257,
		Keypad2 = 258,
		Keypad3 = 259,
		Keypad4 = 260,
		Keypad5 = 261,
		Keypad6 = 262,
		Keypad7 = 263,
		Keypad8 = 264,
		Keypad9 = 265,
		KeypadPeriod = 266,
		KeypadDivide = 267,
		KeypadMultiply = 268,
		KeypadMinus = 269,
		KeypadPlus = 270,
		KeypadEnter = 271,
		KeypadEquals = 272,
		UpArrow = 273,
		DownArrow = 274,
		RightArrow = 275,
		LeftArrow = 276,
		Insert = 277,
		Home = 278,
		End = 279,
		PageUp = 280,
		PageDown = 281,
		JoystickButton0 = 330,
		JoystickButton1 = 331,
		JoystickButton2 = 332,
		JoystickButton3 = 333,
		JoystickButton4 = 334,
		JoystickButton5 = 335,
		JoystickButton6 = 336,
		JoystickButton7 = 337,
		JoystickButton8 = 338,
		JoystickButton9 = 339,
		JoystickButton10 = 340,
		JoystickButton11 = 341,
		JoystickButton12 = 342,
		JoystickButton13 = 343,
		JoystickButton14 = 344,
		JoystickButton15 = 345,
		JoystickButton16 = 346,
		JoystickButton17 = 347,
		JoystickButton18 = 348,
		JoystickButton19 = 349,
		Joystick1Button0 = 350,
		Joystick2Button0 = 370,
		Joystick3Button0 = 390,
		Joystick4Button0 = 410,
	}

}
