// Stand-in for the Unity engine: only the members that src/ and the example call, and a frame
// loop that the host drives. It renders nothing and plays no animation clips.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public class Object {
		internal bool dead;

		internal virtual bool Dead => dead;

		static bool Null(Object o) => (object)o == null || o.Dead;

		public static implicit operator bool(Object o) => !Null(o);

		public static bool operator ==(Object a, Object b) => Null(a) ? Null(b) : (object)a == b;

		public static bool operator !=(Object a, Object b) => !(a == b);

		internal Object Copy() => (Object)MemberwiseClone();

		public static Object Instantiate(Object original) {
			// Only a Component can be passed here, and a GameObject fails the cast; Unity's
			// Instantiate copies either.
			var c = (Component)original;
			return c.gameObject.Clone().components[c.gameObject.components.IndexOf(c)];
		}

		public static void Destroy(GameObject obj, float delay) {
			Engine.destroys.Add((obj, Time.time + delay));
		}

		public static T[] FindObjectsOfType<T>() {
			return GameObject.all.Where(g => !g.isPrefab).SelectMany(g => g.components.OfType<T>()).ToArray();
		}
	}

	public class GameObject : Object {
		internal static List<GameObject> all = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		public string name;
		public Transform transform;
		// A prefab asset is kept out of the scene: it gets no calls; its clones are in the scene.
		public bool isPrefab;

		public GameObject(string name) {
			this.name = name;
			all.Add(this);
			transform = (Transform)Attach(new Transform());
		}

		Component Attach(Component c) {
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		Component Add(Type type) {
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true)) {
				foreach (var t in r.types.Where(t => !components.Any(t.IsInstanceOfType))) {
					Add(t);
				}
			}
			return Attach((Component)Activator.CreateInstance(type));
		}

		public T AddComponent<T>() where T : Component => (T)Add(typeof(T));

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		/// <summary>
		/// Prefab objects are searched too, unlike Unity, whose Find looks only in the scene.
		/// </summary>
		public static GameObject Find(string name) => all.FirstOrDefault(g => g.name == name);

		public void SendMessage(string method, object value) {
			foreach (var c in components) {
				// Only public methods are reached, and a missing one is skipped. Unity also calls
				// private ones and by default logs an error when no component receives the
				// message.
				c.GetType().GetMethod(method)?.Invoke(c, new[] { value });
			}
		}

		internal GameObject Clone() {
			var g = new GameObject(name);
			g.transform.localPosition = transform.localPosition;
			g.transform.localScale = transform.localScale;
			foreach (var c in components.Skip(1)) {
				// Components are copied shallowly, so they keep references into the original
				// hierarchy, which Unity remaps to the copies.
				g.Attach((Component)c.Copy());
			}
			foreach (Transform t in transform) {
				t.gameObject.Clone().transform.parent = g.transform;
			}
			return g;
		}

		internal void Kill() {
			dead = true;
			all.Remove(this);
			transform.parent = null;
			foreach (Transform t in transform) {
				t.gameObject.Kill();
			}
		}
	}

	public class Component : Object {
		public GameObject gameObject;

		internal override bool Dead => gameObject.dead;

		public Transform transform => gameObject.transform;

		public string name => gameObject.name;

		public T GetComponent<T>() => gameObject.GetComponent<T>();

		public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

		public T[] GetComponentsInChildren<T>() {
			return gameObject.components.OfType<T>()
				.Concat(transform.children.SelectMany(t => t.GetComponentsInChildren<T>()))
				.ToArray();
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine) {
			var c = new Coroutine { routine = routine, owner = this };
			Engine.coroutines.Add(c);
			c.Step();
			return c;
		}
	}

	public class Transform : Component, IEnumerable {
		Transform up;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);

		public Transform parent {
			get => up;
			set {
				up?.children.Remove(this);
				up = value;
				up?.children.Add(this);
			}
		}

		public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

		public Transform Find(string name) => children.FirstOrDefault(t => t.name == name);
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

		public static Vector3 operator -(Vector3 a, Vector3 b) => a + b * -1;

		public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);

		public static Vector3 operator /(Vector3 a, float f) => a * (1 / f);
	}

	public struct Color {
		public float r, g, b, a;

		public Color(float r, float g, float b, float a = 1) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color white => new Color(1, 1, 1);

		public static Color gray => new Color(.5f, .5f, .5f);

		/// <summary>
		/// t is not clamped here; Unity's Color.Lerp clamps it to 0..1.
		/// </summary>
		public static Color Lerp(Color x, Color y, float t) {
			return new Color(x.r + (y.r - x.r) * t, x.g + (y.g - x.g) * t, x.b + (y.b - x.b) * t, x.a + (y.a - x.a) * t);
		}
	}

	public static class Mathf {
		public static int Max(int a, int b) => Math.Max(a, b);
	}

	public enum KeyCode {
		Return = 13,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
		KeypadEnter = 271,
	}

	public static class Input {
		internal static KeyCode[] keys = { };

		public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
	}

	public static class Time {
		public static float time;
		/// <summary>
		/// Frames last a fixed 0.02 s here; in Unity deltaTime is the real length of the last
		/// frame.
		/// </summary>
		public static float deltaTime = 0.02f;
		public static int frameCount;
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute {
		public Type[] types;

		public RequireComponent(params Type[] types) {
			this.types = types;
		}
	}

	/// <summary>
	/// With no clips it rests in the state that the scene names; integer parameters are kept.
	/// </summary>
	public class Animator : Behaviour {
		Dictionary<string, int> integers = new Dictionary<string, int>();
		public string state;

		public void SetInteger(string name, int value) => integers[name] = value;

		public int GetInteger(string name) => integers.GetValueOrDefault(name);

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) {
			return new AnimatorStateInfo { nameHash = StringToHash(state) };
		}

		/// <summary>
		/// This is the .NET string hash, not Unity's, so values differ from Unity's and can change
		/// between runs.
		/// </summary>
		public static int StringToHash(string name) => name.GetHashCode();
	}

	public struct AnimatorStateInfo {
		public int nameHash;
	}

	public static class Application {
		// The web page around the game, set by the host; null is no page.
		public static Action<string> page;

		public static void ExternalEval(string script) => page?.Invoke(script);

		public static void ExternalCall(string function, params object[] args) {
			page?.Invoke(function + "(" + string.Join(", ", args.Select(a => a is string ? "\"" + a + "\"" : a)) + ")");
		}
	}

	public class WaitForSeconds {
		internal float end;

		public WaitForSeconds(float seconds) {
			end = Time.time + seconds;
		}
	}

	public class WaitForFixedUpdate { }

	public class Coroutine {
		internal IEnumerator routine;
		internal MonoBehaviour owner;
		internal bool done;
		object wait;
		int frame = -1;

		internal void Step() {
			if (frame == Time.frameCount || wait is WaitForSeconds s && s.end > Time.time || wait is Coroutine c && !c.done) {
				return;
			}
			frame = Time.frameCount;
			done = !routine.MoveNext();
			wait = routine.Current;
		}
	}

	/// <summary>
	/// The frame loop: the host calls Frame once a frame with the keys pressed in it.
	/// </summary>
	public static class Engine {
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<(GameObject obj, float time)> destroys = new List<(GameObject, float)>();

		public static void Frame(params KeyCode[] keys) {
			Input.keys = keys;
			Time.frameCount++;
			Time.time += Time.deltaTime;
			var behaviours = Object.FindObjectsOfType<MonoBehaviour>();
			foreach (var b in behaviours.Where(b => !b.started && b.enabled)) {
				b.started = true;
				Call(b, "Start");
			}
			foreach (var b in behaviours.Where(b => b.started)) {
				Call(b, "Update");
			}
			foreach (var c in coroutines.ToList().Where(c => c.owner && !c.done)) {
				c.Step();
			}
			coroutines.RemoveAll(c => c.done || !c.owner);
			foreach (var d in destroys.Where(d => d.time <= Time.time).ToList()) {
				destroys.Remove(d);
				d.obj.Kill();
			}
			foreach (var b in behaviours.Where(b => b.started)) {
				Call(b, "LateUpdate");
			}
		}

		static void Call(MonoBehaviour b, string method) {
			// Only public parameterless Start, Update and LateUpdate are found here; Unity also
			// calls private ones.
			if (b && b.enabled && b.GetType().GetMethod(method, Type.EmptyTypes)?.Invoke(b, null) is IEnumerator e) {
				b.StartCoroutine(e);
			}
		}

		// Destroys every object, as loading a new scene does.
		public static void Clear() {
			foreach (var g in GameObject.all.ToList()) {
				g.Kill();
			}
			coroutines.Clear();
			destroys.Clear();
		}
	}
}
