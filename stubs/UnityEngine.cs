// Stand-in for UnityEngine (Unity 4.x), not the engine: only the members that src/ calls, and Engine, the part that the
// host drives (scenes, fixed frames of 1/60 s, contacts, messages by name). What a player would see or hear is printed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		public string name;
		internal bool destroyed;
		internal virtual bool Dead => destroyed;

		static bool IsDead(Object o) => (object)o == null || o.Dead;
		public static implicit operator bool(Object o) => !IsDead(o);
		public static bool operator ==(Object a, Object b) => (object)a == b || IsDead(a) && IsDead(b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => base.Equals(o);
		public override int GetHashCode() => base.GetHashCode();

		// Copies the object with its components' fields; the copy wakes at once.
		public static void Instantiate(Object original, Vector3 position, Quaternion rotation) {
			// Unlike Unity, whose Instantiate returns the clone and copies the whole hierarchy,
			// this stub returns nothing, ignores the rotation, leaves child objects behind and
			// copies each component shallowly, so reference fields in the copy still point at the
			// original's objects.
			GameObject from = original as GameObject ?? ((Component)original).gameObject;
			GameObject copy = new GameObject(from.name) { tag = from.tag };
			copy.transform.position = position;
			foreach (Component c in from.components.Where(c => !(c is Transform))) {
				Component k = (Component)c.MemberwiseClone();
				k.started = false;
				copy.Add(k);
			}
			Engine.Wake(copy);
		}

		public static void Destroy(GameObject obj) => Engine.doomed.Add(obj);
		public static void DontDestroyOnLoad(GameObject target) => target.kept = true;
	}

	public sealed class GameObject : Object {
		public string tag = "Untagged";
		public Transform transform;
		internal bool awoken, kept;
		internal List<Component> components = new List<Component>();

		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public T AddComponent<T>() where T : Component, new() {
			T c = new T();
			Add(c);
			return c;
		}

		internal void Add(Component c) {
			c.gameObject = this;
			components.Add(c);
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.name == name);
		public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(g => g.tag == tag).ToArray();
	}

	public class Component : Object {
		public GameObject gameObject;
		internal bool started;
		internal override bool Dead => gameObject.destroyed;
		public Transform transform => gameObject.transform;
		public Rigidbody rigidbody => gameObject.GetComponent<Rigidbody>();
	}

	public class Behaviour : Component {
		/// <summary>
		/// This is only stored: unlike Unity, a behaviour with enabled false still gets Start and
		/// Update here.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		public void StartCoroutine(IEnumerator routine) => Engine.Resume(new Engine.Routine { owner = this, body = routine });
		public void InvokeRepeating(string methodName, float time, float repeatRate) => StartCoroutine(Repeat(methodName, time, repeatRate));

		IEnumerator Repeat(string methodName, float time, float repeatRate) {
			yield return new WaitForSeconds(time);
			while (true) {
				Engine.Send(this, methodName);
				yield return new WaitForSeconds(repeatRate);
			}
		}
	}

	public class Transform : Component {
		public Vector3 position;
		/// <summary>
		/// This is a plain field: unlike Unity, moving a parent does not move its children here.
		/// </summary>
		public Transform parent;
	}

	public class Rigidbody : Component {
		/// <summary>
		/// Unlike Unity, no gravity, drag or forces act; the body moves only by its velocity.
		/// </summary>
		public Vector3 velocity;
		public Vector3 position { get => transform.position; set => transform.position = value; }
	}

	public class Collider : Component {
		public bool isTrigger;
	}

	public class Collision {
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public Rigidbody rigidbody => gameObject.GetComponent<Rigidbody>();
	}

	public class Camera : Behaviour {
		public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").FirstOrDefault()?.GetComponent<Camera>();
	}

	public class Font : Object {
	}

	public class Material {
		public Color color;
	}

	public class GUIText : Behaviour {
		string shown = "";
		public Font font;
		public Material material = new Material();

		public string text {
			get => shown;
			set {
				if (value != shown) Engine.Say(gameObject.name + " \"" + value.Replace("\n", "\\n") + "\"");
				shown = value;
			}
		}
	}

	public class GUITexture : Behaviour {
		public Color color;
		public Vector2 screenMin, screenMax; // its screen rectangle in pixels from the bottom left, set by the scene

		public bool HitTest(Vector2 screenPosition) => screenPosition.x >= screenMin.x && screenPosition.x <= screenMax.x
			&& screenPosition.y >= screenMin.y && screenPosition.y <= screenMax.y;
	}

	public class AudioSource : Behaviour {
		public float volume = 1f;
		public bool loop;
		public bool isPlaying { get; private set; }

		/// <summary>
		/// Unlike Unity, isPlaying never turns false again here, since no clip ever ends.
		/// </summary>
		public void Play() {
			isPlaying = true;
			Engine.Say("sound " + gameObject.name);
		}
	}

	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero => new Vector3(0, 0, 0);
		public static float Magnitude(Vector3 a) => (float)Math.Sqrt(a.x * a.x + a.y * a.y + a.z * a.z);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
	}

	public struct Quaternion {
		public static Quaternion identity => new Quaternion();
	}

	public struct Color {
		public float r, g, b, a;
		public static Color red => new Color { r = 1, a = 1 };
	}

	public struct RaycastHit {
	}

	public struct Touch {
		public TouchPhase phase;
		public Vector2 position;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public static class Application {
		public static int loadedLevel;
		public static void LoadLevel(int index) => Engine.nextLevel = index;
	}

	public static class PlayerPrefs {
		/// <summary>
		/// These are kept only in memory and cleared by Engine.Reset; Unity saves them across runs.
		/// </summary>
		internal static Dictionary<string, object> saved = new Dictionary<string, object>();
		public static bool HasKey(string key) => saved.ContainsKey(key);
		public static int GetInt(string key) => saved.TryGetValue(key, out object v) && v is int i ? i : 0;
		public static float GetFloat(string key) => saved.TryGetValue(key, out object v) && v is float f ? f : 0f;
		public static void SetInt(string key, int value) => saved[key] = value;
		public static void SetFloat(string key, float value) => saved[key] = value;
	}

	public static class Input {
		public static Touch[] touches = new Touch[0]; // held by the host
		public static Vector3 acceleration;
		public static int touchCount => touches.Length;
		public static Touch GetTouch(int index) => touches[index];
	}

	public static class Screen {
		public static int width;
	}

	public static class Time {
		public static float time, timeScale = 1f;
		/// <summary>
		/// This is always 1/60 s, whatever timeScale holds; Unity's deltaTime varies from frame to
		/// frame and is scaled by timeScale.
		/// </summary>
		public static float deltaTime => Engine.Step;
	}

	public static class Mathf {
		public static float Abs(float f) => Math.Abs(f);
		public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
		public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp(t, 0f, 1f);

		// A critically damped spring over one frame; a smooth time of 0 reaches the target at once.
		public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime) {
			// Unity instead clamps smoothTime to a small minimum, limits the speed and stops the
			// result from overshooting the target; none of that happens here.
			if (smoothTime <= 0f) {
				currentVelocity = 0f;
				return target;
			}
			float omega = 2f / smoothTime, dt = Time.deltaTime, offset = current - target;
			float k = currentVelocity + omega * offset, decay = (float)Math.Exp(-omega * dt);
			currentVelocity = (currentVelocity - omega * k * dt) * decay;
			return target + (offset + k * dt) * decay;
		}
	}

	public static class Debug {
		public static void Log(object message) => Engine.Say(message.ToString());
	}

	// The engine's side that the host drives: scenes, frames, contacts and the messages that go by name.
	public static class Engine {
		public const float Step = 1f / 60f;
		public static Action<int> BuildScene;
		internal static List<GameObject> objects = new List<GameObject>(), doomed = new List<GameObject>();
		internal static int nextLevel = -1;
		static List<Routine> routines = new List<Routine>();
		static int frame;

		internal class Routine {
			public MonoBehaviour owner;
			public IEnumerator body;
			public float resume;
		}

		internal static void Say(string line) => Console.WriteLine(Time.time.ToString("0.00") + " " + line);

		public static void Reset() {
			objects.Clear();
			doomed.Clear();
			routines.Clear();
			PlayerPrefs.saved.Clear();
			Input.touches = new Touch[0];
			Input.acceleration = Vector3.zero;
			nextLevel = -1;
			frame = 0;
			Time.time = 0f;
		}

		// Takes a prefab out of the scene: it is copied, never woken or updated.
		public static GameObject Asset(GameObject prefab) {
			objects.Remove(prefab);
			return prefab;
		}

		public static void Load(int level) {
			foreach (GameObject g in objects.Where(g => !g.kept).ToList()) Kill(g);
			Application.loadedLevel = level;
			Say("scene " + level + " loaded");
			BuildScene(level);
			foreach (GameObject g in objects.ToList()) Wake(g);
			SendAll("OnLevelWasLoaded", level);
		}

		internal static void Wake(GameObject g) {
			if (g.awoken) return;
			g.awoken = true;
			Send(g, "Awake");
		}

		static void Kill(GameObject g) {
			if (g.destroyed) return;
			g.destroyed = true;
			objects.Remove(g);
			foreach (GameObject child in objects.Where(o => ReferenceEquals(o.transform.parent, g.transform)).ToList()) Kill(child);
		}

		public static void Frame() {
			frame++;
			Time.time = frame * Step;
			foreach (Rigidbody body in Components<Rigidbody>()) body.position = body.position + body.velocity / 60f;
			List<MonoBehaviour> live = Components<MonoBehaviour>();
			foreach (MonoBehaviour m in live.Where(m => !m.started)) {
				m.started = true;
				Send(m, "Start");
			}
			foreach (MonoBehaviour m in live) Send(m, "Update");
			foreach (Routine r in routines.ToList()) if (r.owner && Time.time >= r.resume - 0.0001f) Resume(r);
			foreach (GameObject g in doomed.ToList()) Kill(g);
			doomed.Clear();
			routines.RemoveAll(r => !r.owner);
			if (nextLevel < 0) return;
			int level = nextLevel;
			nextLevel = -1;
			Load(level);
		}

		internal static void Resume(Routine r) {
			routines.Remove(r);
			if (!r.body.MoveNext()) return;
			WaitForSeconds wait = r.body.Current as WaitForSeconds;
			r.resume = Time.time + (wait == null ? Step : wait.seconds);
			routines.Add(r);
		}

		// A contact made by the host: triggers get OnTriggerEnter; otherwise the moving body bounces back, along the axis
		// it moves most along, away from the other; then both get OnCollisionEnter and OnCollisionExit with a Collision for the other.
		public static void Contact(GameObject a, GameObject b) {
			Rigidbody body = a.GetComponent<Rigidbody>() ?? b.GetComponent<Rigidbody>();
			if (body == null) return;
			if (new[] { a, b }.Any(g => g.GetComponent<Collider>()?.isTrigger == true)) {
				Send(a, "OnTriggerEnter");
				Send(b, "OnTriggerEnter");
				return;
			}
			Vector3 from = (body.gameObject == a ? b : a).transform.position, v = body.velocity;
			if (Math.Abs(v.x) > Math.Abs(v.z)) v.x = body.position.x < from.x ? -Math.Abs(v.x) : Math.Abs(v.x);
			else v.z = body.position.z < from.z ? -Math.Abs(v.z) : Math.Abs(v.z);
			body.velocity = v;
			foreach (string message in new[] { "OnCollisionEnter", "OnCollisionExit" }) {
				Send(a, message, new Collision { gameObject = b });
				Send(b, message, new Collision { gameObject = a });
			}
		}

		public static void Pause(bool paused) => SendAll("OnApplicationPause", paused);

		static List<T> Components<T>() => objects.SelectMany(g => g.components.OfType<T>()).ToList();
		static void SendAll(string message, params object[] args) { foreach (GameObject g in objects.ToList()) Send(g, message, args); }
		static void Send(GameObject g, string message, params object[] args) { foreach (Component c in g.components.ToList()) Send(c, message, args); }

		// A message goes by name to a method, private or not, with or without its parameter; an IEnumerator runs as a coroutine.
		internal static void Send(Component c, string message, params object[] args) {
			MethodInfo m = c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m == null) return;
			if (m.Invoke(c, m.GetParameters().Length == 0 ? null : args) is IEnumerator routine) ((MonoBehaviour)c).StartCoroutine(routine);
		}
	}
}
