// Stand-in for the Unity engine's object model: objects, game objects, components, transforms, messages, coroutines, and the frame loop that the host runs (Host).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public class Object
	{
		string objectName;
		internal bool destroyed;

		// A component's name is its game object's name.
		public string name {
			get { Component c = this as Component; return c != null && (object)c.go != null ? c.go.name : objectName; }
			set { Component c = this as Component; if (c != null && (object)c.go != null) c.go.name = value; else objectName = value; }
		}

		static bool Alive(Object o) { return (object)o != null && !o.destroyed; }
		// Unity's "fake null": a destroyed object equals null and converts to false.
		public static implicit operator bool(Object exists) { return Alive(exists); }
		public static bool operator ==(Object x, Object y)
		{
			if ((object)y == null) return !Alive(x);
			if ((object)x == null) return !Alive(y);
			return ReferenceEquals(x, y);
		}
		public static bool operator !=(Object x, Object y) { return !(x == y); }
		public override bool Equals(object other) { return other is Object ? this == (Object)other : other == null && !Alive(this); }
		public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Host.Clone(original, true, position, rotation); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Host.Clone(original, false, Vector3.zero, Quaternion.identity); }

		// Takes effect at once (Unity waits for the end of the frame).
		public static void Destroy(Object obj)
		{
			if (!obj) return;
			GameObject go = obj as GameObject;
			Component c = obj as Component;
			if (go != null) {
				Transform p = go.transform.parentT;
				Host.DestroyTree(go);
				if (p != null) p.children.Remove(go.transform);
			} else if (c is Transform) {
				Debug.LogError("Can't destroy Transform component of '" + c.name + "'.");
			} else if (c != null) {
				c.Kill();
				c.destroyed = true;
				if ((object)c.go != null) c.go.components.Remove(c);
			} else obj.destroyed = true;
		}
		/// <summary>
		/// Does nothing in this stub: Host.Reset and ResetKeepPrefs destroy every object
		/// regardless, whereas a Unity level load keeps objects marked this way.
		/// </summary>
		public static void DontDestroyOnLoad(Object target) { }
		internal Object ShallowCopy() { return (Object)MemberwiseClone(); }
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		bool active = true;

		public GameObject(string name)
		{
			this.name = name;
			Transform t = new Transform();
			t.go = this;
			components.Add(t);
			Host.objects.Add(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		/// <summary>
		/// Any int is kept here; Unity accepts only layers 0 to 31 and logs an error for others.
		/// </summary>
		public int layer { get; set; }
		public bool activeSelf { get { return active; } internal set { active = value; } }
		public bool activeInHierarchy { get { Transform p = transform.parentT; return active && !destroyed && (p == null || p.go.activeInHierarchy); } }

		// Sends OnEnable/OnDisable (and Awake the first time) down the hierarchy to the behaviours.
		public void SetActive(bool value)
		{
			if (destroyed || active == value) return;
			active = value;
			Host.RefreshTree(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		// Awake is sent at once when the object is active in the hierarchy (else when it becomes active),
		// then OnEnable when the behaviour is enabled, as Unity does.
		public Component AddComponent(Type componentType)
		{
			Component c = Attach(componentType);
			c.Refresh();
			return c;
		}
		internal Component Attach(Type componentType)
		{
			Component c = (Component)Activator.CreateInstance(componentType, true);
			c.go = this;
			components.Add(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null) Host.behaviours.Add(mb);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components) if (!c.destroyed && c is T) return (T)(object)c;
			return default(T);
		}
		public T[] GetComponents<T>()
		{
			List<T> found = new List<T>();
			foreach (Component c in components) if (!c.destroyed && c is T) found.Add((T)(object)c);
			return found.ToArray();
		}
		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive)
		{
			List<T> found = new List<T>();
			Collect(found, includeInactive, true);
			return found.Count > 0 ? found[0] : default(T);
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> found = new List<T>();
			Collect(found, includeInactive, false);
			return found.ToArray();
		}
		void Collect<T>(List<T> found, bool includeInactive, bool first)
		{
			if (destroyed || !includeInactive && !activeInHierarchy) return;
			foreach (Component c in components)
				if (!c.destroyed && c is T) { found.Add((T)(object)c); if (first) return; }
			foreach (Transform t in transform.children) {
				if (first && found.Count > 0) return;
				t.go.Collect(found, includeInactive, first);
			}
		}

		public void SendMessage(string methodName, object value) { Host.SendMessage(this, methodName, value, true); }

		// An active object by name, or by path "a/b" ("/a/b": a is a root object).
		public static GameObject Find(string name)
		{
			if (string.IsNullOrEmpty(name)) return null;
			bool rooted = name[0] == '/';
			if (rooted) name = name.Substring(1);
			int slash = name.IndexOf('/');
			string first = slash < 0 ? name : name.Substring(0, slash);
			foreach (GameObject go in Host.objects) {
				if (go.destroyed || go.name != first || !go.activeInHierarchy || rooted && go.transform.parentT != null) continue;
				if (slash < 0) return go;
				Transform t = go.transform.Find(name.Substring(slash + 1));
				if (t != null && t.go.activeInHierarchy) return t.go;
			}
			return null;
		}
	}

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return (object)go == null ? null : go.transform; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }

		public T GetComponent<T>() { return (object)go == null ? default(T) : go.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive) { return go.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return go.GetComponentsInChildren<T>(includeInactive); }
		public void SendMessage(string methodName, object value) { go.SendMessage(methodName, value); }

		// Brings the messages up to date with the object's state (only behaviours get messages).
		internal virtual void Refresh() { }
		internal virtual void Kill() { }
	}

	public class Behaviour : Component
	{
		internal bool isEnabled = true;
		public bool enabled {
			get { return isEnabled; }
			set { if (isEnabled == value) return; isEnabled = value; Refresh(); }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, onEnabled, started;

		internal bool Runs() { return !destroyed && isEnabled && awoken && go.activeInHierarchy; }

		internal override void Refresh()
		{
			if (destroyed) return;
			if (!awoken && go.activeInHierarchy) { awoken = true; Send("Awake"); }
			bool on = !destroyed && go.activeInHierarchy && isEnabled;
			if (on != onEnabled) { onEnabled = on; Send(on ? "OnEnable" : "OnDisable"); }
			// Deactivating the game object stops its coroutines; disabling the behaviour does not.
			if (!go.activeInHierarchy) StopAllCoroutines();
		}

		internal override void Kill()
		{
			if (onEnabled) { onEnabled = false; Send("OnDisable"); }
			if (awoken) Send("OnDestroy");
			StopAllCoroutines();
		}

		internal void Send(string message)
		{
			MethodInfo m = Host.Message(GetType(), message, 0);
			if (m != null) Host.Call(this, m, null);
		}

		// Runs the routine to its first yield at once; Host.Frame steps it afterwards.
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine co = new Coroutine(this);
			if (routine == null || destroyed || !go.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive or destroyed!");
				co.done = true;
				return co;
			}
			co.stack.Push(routine);
			Host.coroutines.Add(co);
			co.Advance();
			return co;
		}
		public void StopAllCoroutines() { foreach (Coroutine c in Host.coroutines) if (c.owner == this) c.done = true; }
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform parentT;
		internal List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		public Vector3 position {
			get { return parentT == null ? localPosition : parentT.TransformPoint(localPosition); }
			set { localPosition = parentT == null ? value : parentT.InverseTransformPoint(value); }
		}
		public Quaternion rotation {
			get { return parentT == null ? localRotation : parentT.rotation * localRotation; }
			set { localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
		}
		public Vector3 lossyScale { get { return parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		// Setting the parent keeps the world position, rotation and scale, as in Unity.
		public Transform parent { get { return parentT; } set { SetParent(value, true); } }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if ((object)p == null || p.destroyed) p = null;
			if (p == parentT) return;
			if (p != null && p.IsChildOf(this)) { Debug.LogError("Can't make '" + name + "' a child of its own child."); return; }
			Vector3 wp = position;
			Quaternion wr = rotation;
			Vector3 ws = lossyScale;
			if (parentT != null) parentT.children.Remove(this);
			parentT = p;
			if (p != null) p.children.Add(this);
			if (worldPositionStays) {
				position = wp;
				rotation = wr;
				localScale = p == null ? ws : Divide(ws, p.lossyScale);
			}
			Host.RefreshTree(go);
		}
		public bool IsChildOf(Transform p)
		{
			for (Transform t = this; t != null; t = t.parentT) if (ReferenceEquals(t, p)) return true;
			return false;
		}
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		// A child (inactive ones too) by name or by path "a/b".
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/')) {
				Transform next = null;
				foreach (Transform c in t.children) if (c.name == part) { next = c; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}

		public Vector3 TransformPoint(Vector3 position)
		{
			Vector3 v = localPosition + localRotation * Vector3.Scale(localScale, position);
			return parentT == null ? v : parentT.TransformPoint(v);
		}
		public Vector3 InverseTransformPoint(Vector3 position)
		{
			Vector3 v = parentT == null ? position : parentT.InverseTransformPoint(position);
			return Divide(Quaternion.Inverse(localRotation) * (v - localPosition), localScale);
		}
		public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }

		static Vector3 Divide(Vector3 a, Vector3 b)
		{
			return new Vector3(b.x != 0 ? a.x / b.x : 0, b.y != 0 ? a.y / b.y : 0, b.z != 0 ? a.z / b.z : 0);
		}
	}

	public class YieldInstruction
	{
		// A coroutine that yields this waits while it is true.
		public virtual bool keepWaiting { get { return false; } }
	}

	public class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal bool done;
		internal int frame;

		internal Coroutine(MonoBehaviour owner) { this.owner = owner; }
		public override bool keepWaiting { get { return !done; } }

		// Runs to the next yield. A yielded IEnumerator runs as a sub-coroutine at once.
		internal void Advance()
		{
			frame = Host.frameCount;
			wait = null;
			try {
				while (!done && stack.Count > 0) {
					IEnumerator e = stack.Peek();
					if (!e.MoveNext()) { stack.Pop(); continue; }
					IEnumerator sub = e.Current as IEnumerator;
					if (sub != null) { stack.Push(sub); continue; }
					WaitForSeconds w = e.Current as WaitForSeconds;
					if (w != null) w.until = Time.now + w.seconds;
					wait = e.Current;
					return;
				}
			} catch {
				done = true;
				throw;
			}
			done = true;
			// Those waiting on this coroutine go on at once, as in Unity.
			foreach (Coroutine c in Host.coroutines.ToArray()) if (c.wait == this && !c.done) c.Advance();
		}
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		internal double until;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
		public override bool keepWaiting { get { return Time.now < until - 1e-6; } }
	}

	// Resumes after the frame's Repaint pass.
	public sealed class WaitForEndOfFrame : YieldInstruction
	{
		public override bool keepWaiting { get { return true; } }
	}

	public static class Time
	{
		internal static double now;
		/// <summary>
		/// A fixed step copied from Host.deltaTime each frame (0.1 s unless the host changes it),
		/// not the measured frame time that Unity reports.
		/// </summary>
		public static float deltaTime { get; internal set; } = 0.1f;
		// The stand-in's clock is the frames' clock, so a run repeats exactly.
		public static float realtimeSinceStartup { get { return (float)now; } }
	}

	// The host's side of the engine: it runs the frames, as Unity's player loop would.
	public static class Host
	{
		public static List<string> screen = new List<string>();
		public static float deltaTime = 0.1f;
		public static string[] joystickNames = new string[0];
		internal static int frameCount;
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static Dictionary<string, Object> resources = new Dictionary<string, Object>();
		static Dictionary<(Type, string, int), MethodInfo> messages = new Dictionary<(Type, string, int), MethodInfo>();

		// One frame: the keys are pressed during it (see Input). Time advances; Start (once) then Update on
		// every active, enabled behaviour; coroutines step; OnGUI once per key event, then Layout and Repaint.
		public static void Frame(params KeyCode[] keys)
		{
			frameCount++;
			Time.deltaTime = deltaTime;
			Time.now += deltaTime;
			Input.NewFrame(keys);
			behaviours.RemoveAll(b => b.destroyed);
			MonoBehaviour[] bs = behaviours.ToArray();
			foreach (MonoBehaviour b in bs) if (b.Runs() && !b.started) { b.started = true; b.Send("Start"); }
			// Only Start, Update and OnGUI are sent in a frame here; behaviours never receive
			// FixedUpdate or LateUpdate, which Unity's player loop also sends.
			foreach (MonoBehaviour b in bs) if (b.Runs() && b.started) b.Send("Update");
			StepCoroutines(false);
			// Each key event goes to OnGUI with no Layout pass ahead of it; Unity runs a Layout
			// event before every other event, so GUILayout code sees a different sequence here.
			foreach (Event e in Input.events) RunGUI(e);
			RunGUI(new Event { type = EventType.Layout });
			screen.Clear();
			RunGUI(new Event { type = EventType.Repaint });
			StepCoroutines(true);
			Event.current = new Event { type = EventType.Ignore };
		}

		static void RunGUI(Event e)
		{
			Event.current = e;
			GUI.BeginPass();
			foreach (MonoBehaviour b in behaviours.ToArray()) {
				if (!b.Runs() || !b.started || Message(b.GetType(), "OnGUI", 0) == null) continue;
				GUI.skin = null;
				GUI.enabled = true;
				GUI.color = Color.white;
				b.Send("OnGUI");
			}
			GUI.EndPass();
		}

		static void StepCoroutines(bool endOfFrame)
		{
			coroutines.RemoveAll(c => c.done || !c.owner);
			foreach (Coroutine c in coroutines.ToArray()) {
				if (c.done || !c.owner) continue;
				YieldInstruction y = c.wait as YieldInstruction;
				// A coroutine moves at most once a frame in the regular step, as in Unity.
				if (endOfFrame ? c.wait is WaitForEndOfFrame : c.frame != frameCount && (y == null || !y.keepWaiting)) c.Advance();
			}
		}

		public static void SetAxis(string name, float value) { Input.axes[name] = value; }
		public static void PlaceResource(string path, Object obj) { resources[path] = obj; }

		// A clean world, as when a level is unloaded: the live behaviours get OnDisable, then OnDestroy;
		// every object is destroyed, PlayerPrefs cleared, resources, input, time, coroutines, GUI state
		// and Application's records reset.
		public static void Reset()
		{
			ResetKeepPrefs();
			PlayerPrefs.DeleteAll();
		}
		public static void ResetKeepPrefs()
		{
			MonoBehaviour[] live = behaviours.ToArray();
			foreach (MonoBehaviour b in live) if (!b.destroyed && b.onEnabled) { b.onEnabled = false; b.Send("OnDisable"); }
			foreach (MonoBehaviour b in live) if (!b.destroyed && b.awoken) b.Send("OnDestroy");
			foreach (GameObject go in objects) {
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
			}
			objects.Clear();
			behaviours.Clear();
			coroutines.Clear();
			resources.Clear();
			screen.Clear();
			joystickNames = new string[0];
			deltaTime = 0.1f;
			frameCount = 0;
			Time.now = 0;
			Time.deltaTime = deltaTime;
			Input.Reset();
			GUI.Reset();
			Application.Reset();
			AudioSource.Reset();
			Event.current = new Event { type = EventType.Ignore };
		}

		internal static void RefreshTree(GameObject go)
		{
			foreach (Component c in go.components.ToArray()) c.Refresh();
			foreach (Transform t in go.transform.children.ToArray()) RefreshTree(t.go);
		}

		internal static void DestroyTree(GameObject go)
		{
			foreach (Component c in go.components.ToArray()) c.Kill();
			foreach (Transform t in go.transform.children.ToArray()) DestroyTree(t.go);
			foreach (Component c in go.components) c.destroyed = true;
			go.destroyed = true;
			objects.Remove(go);
		}

		// A message method by name, private ones too; the most derived class's declaration wins.
		internal static MethodInfo Message(Type type, string name, int argCount)
		{
			MethodInfo found;
			if (messages.TryGetValue((type, name, argCount), out found)) return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == argCount) { found = m; break; }
			messages[(type, name, argCount)] = found;
			return found;
		}

		// Exceptions reach the host (Unity would log them and go on).
		internal static void Call(MonoBehaviour target, MethodInfo m, object[] args)
		{
			object result = null;
			try {
				result = m.Invoke(target, args);
			} catch (TargetInvocationException e) {
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
			IEnumerator routine = result as IEnumerator;
			// Any message that returns an IEnumerator becomes a coroutine here, Update and OnGUI
			// included; Unity runs only messages such as Start as coroutines and refuses a
			// coroutine Update.
			if (routine != null) target.StartCoroutine(routine);
		}

		internal static void SendMessage(GameObject go, string name, object value, bool hasArg)
		{
			bool received = false;
			foreach (Component c in go.components.ToArray()) {
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.destroyed) continue;
				MethodInfo m = (hasArg ? Message(mb.GetType(), name, 1) : null) ?? Message(mb.GetType(), name, 0);
				if (m == null) continue;
				received = true;
				Call(mb, m, m.GetParameters().Length == 1 ? new object[] { value } : null);
			}
			if (!received) Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		// Instantiate: a GameObject (or a component's GameObject) is cloned with its children and
		// components; serialized fields (public or [SerializeField]) are copied, references into the
		// cloned hierarchy point to the clones. Awake/OnEnable go to the active clones. Other objects
		// (textures, materials, ...) are copied field by field.
		internal static Object Clone(Object original, bool place, Vector3 position, Quaternion rotation)
		{
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject;
			if (source == null && original is Component) source = ((Component)original).go;
			if (source == null) {
				Object copy = original.ShallowCopy();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject root = CloneTree(source, null, map);
			root.name = source.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
			if (place) {
				root.transform.position = position;
				root.transform.rotation = rotation;
			}
			RefreshTree(root);
			return map[original];
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(source.name);
			go.activeSelf = source.activeSelf;
			go.layer = source.layer;
			Transform t = go.transform, st = source.transform;
			t.localPosition = st.localPosition;
			t.localRotation = st.localRotation;
			t.localScale = st.localScale;
			if (parent != null) { t.parentT = parent; parent.children.Add(t); }
			map[source] = go;
			map[st] = t;
			foreach (Component c in source.components) {
				if (c is Transform || c.destroyed) continue;
				Component copy = go.Attach(c.GetType());
				Behaviour b = c as Behaviour;
				if (b != null) ((Behaviour)copy).isEnabled = b.isEnabled;
				map[c] = copy;
			}
			foreach (Transform child in st.children) CloneTree(child.go, t, map);
			return go;
		}

		static void CopyFields(object from, object to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != null && t != typeof(object) && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
					if (!Serialized(f)) continue;
					object v = CopyValue(f.GetValue(from), map, 0);
					if (v != Skip) f.SetValue(to, v);
				}
		}

		// The stand-in's own types keep all their data; the game's classes only what Unity serializes.
		static bool Serialized(FieldInfo f)
		{
			if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
			return f.DeclaringType.Assembly == typeof(Object).Assembly || f.IsPublic || f.IsDefined(typeof(SerializeField), true);
		}

		static readonly object Skip = new object();

		static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
		{
			// A null field stays null in the clone here, while Unity's serializer gives a null
			// field of a [Serializable] class a new default instance.
			if (v == null) return null;
			Object o = v as Object;
			if ((object)o != null) { Object m; return map.TryGetValue(o, out m) ? m : o; }
			Type type = v.GetType();
			// Every struct is copied whole, private fields included, even a custom struct without
			// [Serializable]; Unity copies only the serializable fields of [Serializable] structs
			// and leaves a field of another struct type at its default.
			if (type.IsValueType || v is string) return v;
			if (depth > 8) return null;
			Array a = v as Array;
			if (a != null) {
				Array copy = Array.CreateInstance(type.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) {
					object e = CopyValue(a.GetValue(i), map, depth + 1);
					copy.SetValue(e == Skip ? null : e, i);
				}
				return copy;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) {
				IList copy = (IList)Activator.CreateInstance(type);
				foreach (object e in (IList)v) { object c = CopyValue(e, map, depth + 1); copy.Add(c == Skip ? null : c); }
				return copy;
			}
			if (type.IsDefined(typeof(SerializableAttribute), false) && !(type.Namespace ?? "").StartsWith("System")) {
				// The copy has the value's run-time type, so an instance of a derived class stays
				// derived in the clone; Unity's serializer rebuilds such a field as its declared
				// type.
				object copy = RuntimeHelpers.GetUninitializedObject(type);
				CopyFields(v, copy, map);
				return copy;
			}
			return Skip;
		}
	}
}
