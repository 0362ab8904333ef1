// Stand-in for the Unity engine's assets, data-only components and services: textures, animation, physics (rays against box colliders), PlayerPrefs, Resources, Application, SystemInfo, Debug.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	public class Texture : Object
	{
	}

	public class Texture2D : Texture
	{
		public Texture2D() { }
	}

	public class Material : Object
	{
		public Texture mainTexture { get; set; }
	}

	public class Renderer : Component
	{
		public Material sharedMaterial { get; set; }
		[NonSerialized] Material own;
		// The first read gives this renderer its own copy of the shared material, as Unity does.
		public Material material {
			get { if (!own) own = sharedMaterial = sharedMaterial ? Instantiate(sharedMaterial) : new Material(); return own; }
			set { own = sharedMaterial = value; }
		}
	}

	public class TextAsset : Object
	{
		public string text { get; private set; }
	}

	public class Light : Behaviour
	{
	}

	public class AudioClip : Object {}

	// No audio output: the clip last played and where are kept for the host.
	public class AudioSource : Behaviour
	{
		public static AudioClip lastPlayed { get; private set; }
		public static Vector3 lastPlayedAt { get; private set; }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { lastPlayed = clip; lastPlayedAt = position; }
		internal static void Reset() { lastPlayed = null; }
	}

	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public struct Keyframe
	{
		public float time;
		public float value;
		public Keyframe(float time, float value) { this.time = time; this.value = value; }
	}

	// Straight lines between the keys (Unity's are smooth), held before the first and after the last.
	public class AnimationCurve
	{
		public Keyframe[] keys;
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
		public float Evaluate(float time)
		{
			if (time <= keys[0].time) return keys[0].value;
			for (int i = 1; i < keys.Length; i++)
				if (time <= keys[i].time) return Mathf.Lerp(keys[i - 1].value, keys[i].value, (time - keys[i - 1].time) / (keys[i].time - keys[i - 1].time));
			return keys[keys.Length - 1].value;
		}
	}

	public class AnimationClip : Object
	{
		public WrapMode wrapMode { get; set; }
		// The curves kept by SetCurve: only a transform's "localPosition.x", ".y" or ".z" is played.
		internal List<KeyValuePair<string, AnimationCurve>> curves = new List<KeyValuePair<string, AnimationCurve>>();
		public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve)
		{
			curves.Add(new KeyValuePair<string, AnimationCurve>(relativePath + "/" + propertyName, curve));
		}
	}

	[Serializable]
	public class AnimationState
	{
		public string name { get; set; }
		public AnimationClip clip { get; set; }
		public bool enabled { get; set; }
		public float weight { get; set; }
		public float time { get; set; }
		public float speed { get; set; } = 1;
		public int layer { get; set; }
		public WrapMode wrapMode { get; set; }
	}

	// Legacy animation: one state per clip, by name. Playing only records what plays; nothing moves.
	public class Animation : Behaviour, IEnumerable
	{
		List<AnimationState> states = new List<AnimationState>();
		AnimationClip defaultClip;

		// Setting the default clip adds a state for it, named after it.
		public AnimationClip clip {
			get { return defaultClip; }
			set { defaultClip = value; if (value && this[value.name] == null) AddClip(value, value.name); }
		}
		public AnimationState this[string name] {
			get { foreach (AnimationState s in states) if (s.name == name) return s; return null; }
		}
		public void AddClip(AnimationClip clip, string newName)
		{
			states.Add(new AnimationState { name = newName, clip = clip, wrapMode = clip ? clip.wrapMode : WrapMode.Default });
		}
		// Stops the other states of its layer, as Unity's default play mode does.
		public bool Play(string animation)
		{
			AnimationState s = this[animation];
			if (s == null) return false;
			foreach (AnimationState o in states) if (o.layer == s.layer && o != s) { o.enabled = false; o.time = 0; }
			s.enabled = true;
			s.weight = 1;
			return true;
		}
		// Sets what the enabled states' curves give at their times.
		public void Sample()
		{
			foreach (AnimationState s in states)
				if (s.enabled && s.clip)
					foreach (var c in s.clip.curves) {
						int slash = c.Key.LastIndexOf('/');
						Transform t = slash == 0 ? transform : transform.Find(c.Key.Substring(0, slash));
						Vector3 p = t.localPosition;
						float v = c.Value.Evaluate(s.time);
						char axis = c.Key[c.Key.Length - 1];
						t.localPosition = new Vector3(axis == 'x' ? v : p.x, axis == 'y' ? v : p.y, axis == 'z' ? v : p.z);
					}
		}
		public IEnumerator GetEnumerator() { return states.ToArray().GetEnumerator(); }
	}

	public class ParticleSystem : Component
	{
		public int particleCount { get; set; }
		public bool enableEmission { get; set; } = true;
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

	// A box by its centre and size around its transform's position (not turned or scaled).
	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
	}

	// Made by whoever plays the physics (there is none here), to call OnCollisionEnter.
	public class Collision
	{
		public GameObject gameObject { get; set; }
	}

	public struct RaycastHit
	{
		public float distance { get; set; }
		public Vector3 point { get; set; }
		public Collider collider { get; set; }
	}

	// A ray hits the nearest BoxCollider of the active objects on the mask's layers; as in the engine,
	// not one that it starts inside.
	public static class Physics
	{
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			Vector3 d = direction / direction.magnitude;
			foreach (GameObject go in Host.objects) {
				if (!go.activeInHierarchy || (layerMask & 1 << go.layer) == 0) continue;
				foreach (BoxCollider b in go.GetComponents<BoxCollider>()) {
					Vector3 lo = go.transform.position + b.center - b.size / 2 - origin, hi = lo + b.size;
					float near = float.NegativeInfinity, far = maxDistance;
					Slab(lo.x, hi.x, d.x, ref near, ref far);
					Slab(lo.y, hi.y, d.y, ref near, ref far);
					Slab(lo.z, hi.z, d.z, ref near, ref far);
					if (near >= 0 && near <= far && (!hitInfo.collider || near < hitInfo.distance))
						hitInfo = new RaycastHit { distance = near, point = origin + d * near, collider = b };
				}
			}
			return hitInfo.collider;
		}

		// Narrows the ray's span [near, far] to where it lies between lo and hi along one axis.
		static void Slab(float lo, float hi, float d, ref float near, ref float far)
		{
			if (d == 0) {
				if (lo > 0 || hi < 0) far = float.NegativeInfinity;
				return;
			}
			near = Math.Max(near, Math.Min(lo / d, hi / d));
			far = Math.Min(far, Math.Max(lo / d, hi / d));
		}
	}

	public static class Gizmos
	{
		public static Color color { get; set; }
		public static void DrawCube(Vector3 center, Vector3 size) { }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }
		public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
	}

	// What the host placed (Host.PlaceResource), else null.
	public static class Resources
	{
		public static Object Load(string path) { Object o; return Host.resources.TryGetValue(path, out o) ? o : null; }
		public static void UnloadAsset(Object assetToUnload) { }
	}

	// Loading a level, opening a URL and quitting are only recorded.
	public static class Application
	{
		public static int loadedLevel { get; private set; } = -1;
		public static string openedURL { get; private set; }
		public static bool quitRequested { get; private set; }
		public static void LoadLevel(int index) { loadedLevel = index; }
		public static void OpenURL(string url) { openedURL = url; }
		public static void Quit() { quitRequested = true; PlayerPrefs.Save(); }
		internal static void Reset()
		{
			loadedLevel = -1;
			openedURL = null;
			quitRequested = false;
		}
	}

	public static class SystemInfo
	{
		// An id made from this machine: the MD5 of its name, in hex.
		public static string deviceUniqueIdentifier {
			get { return Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(Environment.MachineName))).ToLowerInvariant(); }
		}
		public static string operatingSystem { get { return RuntimeInformation.OSDescription; } }
	}

	// Kept in memory, and cleared by Host.Reset; a host that names a file (UseFile) keeps them there,
	// as the engine keeps them on disk: read at once, written by Save (and so on Application.Quit).
	public static class PlayerPrefs
	{
		static Dictionary<string, object> prefs = new Dictionary<string, object>();
		static string file;
		static T Get<T>(string key, T defaultValue) { object v; return prefs.TryGetValue(key, out v) && v is T ? (T)v : defaultValue; }

		public static void SetInt(string key, int value) { prefs[key] = value; }
		public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
		public static void SetString(string key, string value) { prefs[key] = value; }
		public static string GetString(string key) { return Get(key, ""); }
		public static bool HasKey(string key) { return prefs.ContainsKey(key); }
		public static void DeleteKey(string key) { prefs.Remove(key); }
		public static void DeleteAll() { prefs.Clear(); }
		// A line a key: its kind (i, f or s), then the key and the value, escaped.
		public static void Save()
		{
			if (file == null) return;
			var lines = new List<string>();
			foreach (var p in prefs)
				lines.Add((p.Value is int ? "i " : p.Value is float ? "f " : "s ") + Uri.EscapeDataString(p.Key) + " "
					+ Uri.EscapeDataString(Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
			File.WriteAllLines(file, lines);
		}
		public static void UseFile(string path)
		{
			file = path;
			prefs.Clear();
			if (!File.Exists(path)) return;
			foreach (var line in File.ReadAllLines(path)) {
				var f = line.Split(' ');
				var v = Uri.UnescapeDataString(f[2]);
				prefs[Uri.UnescapeDataString(f[1])] = f[0] == "i" ? int.Parse(v, CultureInfo.InvariantCulture)
					: f[0] == "f" ? float.Parse(v, CultureInfo.InvariantCulture) : (object)v;
			}
		}
	}

	public abstract class PropertyAttribute : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class MultilineAttribute : PropertyAttribute
	{
	}

	// Makes Instantiate copy a non-public field.
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}
}
