// Stand-in for the Unity engine (UnityEngine, its UI, SceneManagement and SocialPlatforms): only
// the members that the game's scripts and the start call, enough to run the scripts frame by
// frame. Nothing is drawn; a sound played is written to standard output.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;
using UnityEngine.SocialPlatforms;

namespace UnityEngine {
	public class Object {
		public string name;
		internal bool destroyed;

		static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
		// Unity's rule: a destroyed object equals null.
		public static bool operator ==(Object a, Object b) => Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true;
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => base.Equals(o);
		public override int GetHashCode() => base.GetHashCode();

		// Clones the object with its children and components; fields that referred inside the
		// original refer to the clone's counterpart.
		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) {
			var map = new Dictionary<Object, Object>();
			GameObject copy = Copy(original, null, map);
			foreach (Component c in map.Values.OfType<Component>())
				for (Type t = c.GetType(); t != typeof(Object); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (f.GetValue(c) is Object v && map.TryGetValue(v, out Object m)) f.SetValue(c, m);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}

		static GameObject Copy(GameObject original, Transform parent, Dictionary<Object, Object> map) {
			var g = new GameObject(original.name) { tag = original.tag };
			g.SetActive(original.activeSelf);
			map[original] = g;
			map[original.transform] = g.transform;
			g.transform.parent = parent;
			g.transform.localPosition = original.transform.localPosition;
			g.transform.localEulerAngles = original.transform.localEulerAngles;
			foreach (Component c in original.components.Skip(1)) {
				var k = (Component)c.MemberwiseClone();
				g.components.Add(k);
				map[c] = k;
			}
			foreach (Transform child in original.transform.children) Copy(child.gameObject, g.transform, map);
			return g;
		}

		/// <summary>
		/// Only a GameObject is queued here; destroying a component queues null, which is skipped,
		/// unlike Unity, which removes the component.
		/// </summary>
		public static void Destroy(Object obj, float t = 0f) => Engine.dying.Add((obj as GameObject, Time.time + t));
		public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;
		public static T FindObjectOfType<T>() where T : Object => Engine.Live<T>().FirstOrDefault();
	}

	public sealed class GameObject : Object {
		public string tag = "Untagged";
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component>();
		internal bool kept, wasActive;
		internal float activeSince;
		bool active = true;

		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		/// <summary>
		/// This stub only sets the flag, whereas Unity also sends OnEnable or OnDisable to the
		/// object's behaviours.
		/// </summary>
		public void SetActive(bool value) => active = value;
		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public T AddComponent<T>() where T : Component, new() {
			var c = new T { gameObject = this };
			components.Add(c);
			return c;
		}
		/// <summary>
		/// A tag that was never defined gives null in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
		public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Active().Where(g => g.tag == tag).ToArray();
		public void SendMessage(string methodName) => Engine.Send(components, methodName);
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;
		public void StartCoroutine(IEnumerator routine) => Engine.Resume(new Engine.Routine { owner = this, routine = routine });
	}

	// The engine's loop, which the start runs once a frame.
	public static class Engine {
		public const float step = 0.02f;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<(GameObject obj, float at)> dying = new List<(GameObject, float)>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

		internal class Routine {
			public MonoBehaviour owner;
			public IEnumerator routine;
			public float wake;
			public int frame;
		}

		public static List<GameObject> Active() => objects.Where(g => g.activeInHierarchy).ToList();
		internal static List<T> Live<T>() => Active().SelectMany(g => g.components.OfType<T>()).ToList();

		// Unity's messages: methods of the behaviours, private ones too, found by name.
		internal static void Send(IEnumerable<Component> to, string message, params object[] args) {
			foreach (MonoBehaviour b in to.OfType<MonoBehaviour>().ToList())
				b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(b, args);
		}
		internal static void Broadcast(string message, params object[] args) => Send(Live<MonoBehaviour>(), message, args);

		internal static void Resume(Routine r) {
			routines.Remove(r);
			if (r.owner == null || !r.owner.gameObject.activeInHierarchy || !r.routine.MoveNext()) return;
			r.wake = Time.time + ((r.routine.Current as WaitForSeconds)?.seconds ?? 0f);
			r.frame = Time.frameCount;
			routines.Add(r);
		}

		static void Awaken() {
			foreach (GameObject g in objects.ToList()) {
				bool on = g.activeInHierarchy;
				if (on && !g.wasActive) g.activeSince = Time.time;
				g.wasActive = on;
				if (on) foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().Where(b => !b.awoken).ToList()) {
					b.awoken = true;
					Send(new[] { b }, "Awake");
				}
			}
		}

		static void Kill(GameObject g) {
			if (g.destroyed) return;
			objects.Remove(g);
			foreach (Transform child in g.transform.children.ToList()) Kill(child.gameObject);
			foreach (Component c in g.components) c.destroyed = true;
			g.destroyed = true;
			Send(g.components.OfType<MonoBehaviour>().Where(b => b.awoken), "OnDestroy");
		}

		static GameObject Root(GameObject g) => g.transform.parent == null ? g : Root(g.transform.parent.gameObject);

		public static void Frame() {
			Time.frameCount++;
			// Every frame lasts exactly one step scaled by timeScale, unlike Unity, where
			// deltaTime follows real time.
			Time.deltaTime = step * Time.timeScale;
			Time.time += Time.deltaTime;
			Awaken();
			List<MonoBehaviour> live = Live<MonoBehaviour>();
			foreach (MonoBehaviour b in live.Where(b => b.enabled && !b.started)) {
				b.started = true;
				Send(new[] { b }, "Start");
			}
			foreach (MonoBehaviour b in live.Where(b => b.enabled && b.started)) Send(new[] { b }, "Update");
			foreach (Routine r in routines.ToList()) if (r.frame != Time.frameCount && Time.time >= r.wake) Resume(r);
			// Bodies only move at their velocity, with no gravity or drag, unlike Unity, where a
			// Rigidbody2D falls with a gravity scale of 1 by default.
			foreach (Rigidbody2D body in Live<Rigidbody2D>()) body.transform.position += body.velocity * Time.deltaTime;
			List<Collider2D> colliders = Live<Collider2D>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++) {
					Collider2D a = colliders[i], b = colliders[j];
					// Any two overlapping circles get OnTriggerEnter2D, even with a disabled
					// collider and without a Rigidbody2D or trigger flag, all of which Unity
					// requires.
					if (Vector3.Distance(a.transform.position, b.transform.position) >= a.radius + b.radius) touching.Remove((a, b));
					else if (touching.Add((a, b))) {
						Send(a.gameObject.components, "OnTriggerEnter2D", b);
						Send(b.gameObject.components, "OnTriggerEnter2D", a);
					}
				}
			foreach (Animator animator in Live<Animator>().Where(a => a.gameObject.wasActive)) animator.Tick();
			foreach (MonoBehaviour b in Live<MonoBehaviour>().Where(b => b.enabled)) Send(new[] { b }, "OnGUI");
			if (SceneManager.pending is int level) {
				SceneManager.pending = null;
				foreach (GameObject g in objects.ToList()) if (!Root(g).kept) Kill(g);
				SceneManager.builders[level]();
				SceneManager.loaded = level;
				Awaken();
				Broadcast("OnLevelWasLoaded", level);
			}
			foreach (var d in dying.ToList()) if (d.at <= Time.time) {
				dying.Remove(d);
				if (d.obj != null) Kill(d.obj);
			}
			Input.anyKey = Input.fire1 = false;
			Input.keyDown = KeyCode.None;
		}
	}

	public class Transform : Component {
		public Vector3 localPosition, localEulerAngles;
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;

		public Transform parent {
			get => parentTransform;
			set {
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
			}
		}
		float ParentAngle => parent == null ? 0f : parent.eulerAngles.z;
		public Vector3 position {
			get => parent == null ? localPosition : parent.position + Turn(localPosition, ParentAngle);
			set => localPosition = parent == null ? value : Turn(value - parent.position, -ParentAngle);
		}
		public Vector3 eulerAngles {
			get => localEulerAngles + new Vector3(0f, 0f, ParentAngle);
			set => localEulerAngles = value - new Vector3(0f, 0f, ParentAngle);
		}
		public Quaternion rotation {
			get => Quaternion.Euler(eulerAngles);
			set => eulerAngles = value.eulerAngles;
		}
		public void Translate(float x, float y, float z, Space relativeTo) => position += new Vector3(x, y, z);
		// Turns about z so that the object's up points along worldUp.
		public void LookAt(Vector3 worldPosition, Vector3 worldUp) => eulerAngles = new Vector3(0f, 0f, MathF.Atan2(worldUp.y, worldUp.x) * 180f / MathF.PI - 90f);

		static Vector3 Turn(Vector3 v, float degrees) {
			float c = MathF.Cos(degrees * MathF.PI / 180f), s = MathF.Sin(degrees * MathF.PI / 180f);
			return new Vector3(v.x * c - v.y * s, v.x * s + v.y * c, v.z);
		}
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}
		public static Vector3 zero => default;
		public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
		public Vector3 normalized => magnitude > 0f ? this * (1f / magnitude) : zero;
		public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0f);
	}

	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) {
			this.x = x;
			this.y = y;
		}
		public Vector2 normalized {
			get {
				Vector3 n = ((Vector3)this).normalized;
				return new Vector2(n.x, n.y);
			}
		}
		public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
	}

	// Holds Euler angles, which is all that the game reads back.
	public struct Quaternion {
		public Vector3 eulerAngles;
		public static Quaternion identity => default;
		public static Quaternion Euler(float x, float y, float z) => Euler(new Vector3(x, y, z));
		public static Quaternion Euler(Vector3 euler) => new Quaternion { eulerAngles = euler };
	}

	public struct Color {
		public float r, g, b;
		public Color(float r, float g, float b) {
			this.r = r;
			this.g = g;
			this.b = b;
		}
	}

	public enum KeyCode { None, Escape }
	public enum Space { World }
	public enum ForceMode2D { Force, Impulse }

	public static class Mathf {
		public const float Rad2Deg = 57.29578f;
		public static float Atan2(float y, float x) => MathF.Atan2(y, x);
	}

	public static class Random {
		/// <summary>
		/// The fixed seed repeats the same sequence on every run, unlike Unity, which seeds
		/// differently at each start.
		/// </summary>
		static readonly System.Random random = new System.Random(1);
		public static int Range(int min, int max) => random.Next(min, max);
		public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
	}

	public static class Time {
		public static float deltaTime, time, timeScale = 1f;
		public static int frameCount;
	}

	// Set by the start for one frame.
	public static class Input {
		public static bool anyKey, fire1;
		public static KeyCode keyDown;
		public static Vector3 mousePosition;
		/// <summary>
		/// Any name other than "Fire1" gives false here, whereas Unity throws for a button that is
		/// not set up in its input settings.
		/// </summary>
		public static bool GetButtonDown(string buttonName) => fire1 && buttonName == "Fire1";
		public static bool GetKeyDown(KeyCode key) => key == keyDown;
	}

	// Orthographic: orthographicSize world units from the centre to the top of the screen.
	public class Camera : Behaviour {
		public float orthographicSize = 5f;
		public int pixelWidth = 800, pixelHeight = 600;
		public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
		float Scale => 2f * orthographicSize / pixelHeight;
		public Vector3 ScreenToWorldPoint(Vector3 p) => transform.position + new Vector3((p.x - pixelWidth / 2f) * Scale, (p.y - pixelHeight / 2f) * Scale, p.z);
		public Vector3 WorldToScreenPoint(Vector3 p) {
			Vector3 d = p - transform.position;
			return new Vector3(d.x / Scale + pixelWidth / 2f, d.y / Scale + pixelHeight / 2f, d.z);
		}
	}

	// Kept in a file in the working directory.
	public static class PlayerPrefs {
		const string file = "PlayerPrefs.txt";
		static readonly Dictionary<string, int> values = File.Exists(file)
			? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
			: new Dictionary<string, int>();

		public static bool HasKey(string key) => values.ContainsKey(key);
		public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out int v) ? v : defaultValue;
		/// <summary>
		/// The file is written on every SetInt, whereas Unity keeps changes in memory until
		/// PlayerPrefs.Save or quitting.
		/// </summary>
		public static void SetInt(string key, int value) {
			values[key] = value;
			Save();
		}
		public static void DeleteAll() {
			values.Clear();
			Save();
		}
		static void Save() => File.WriteAllLines(file, values.Select(p => p.Key + "=" + p.Value));
	}

	public static class Debug {
		public static void Log(object message) => Application.logMessageReceived?.Invoke(message.ToString());
	}

	public static class Application {
		public static Action<string> logMessageReceived;
		public static bool hasQuit;
		public static int loadedLevel => SceneManager.loaded;
		public static void LoadLevel(int index) => SceneManager.LoadScene(index);
		public static void Quit() {
			if (hasQuit) return;
			hasQuit = true;
			Engine.Broadcast("OnApplicationQuit");
		}
	}

	// Events that the start adds: the method is sent to the object that many seconds after it
	// became active, or after the parameter was set true.
	public class Animator : Behaviour {
		readonly List<(string method, float time, string parameter)> events = new List<(string, float, string)>();
		Dictionary<string, float> setAt, fired;

		public void AddEvent(string method, float time, string parameter = null) => events.Add((method, time, parameter));
		public string[] trueParameters => setAt?.Keys.ToArray() ?? new string[0];
		public bool GetBool(string name) => setAt != null && setAt.ContainsKey(name);
		public void SetBool(string name, bool value) {
			setAt ??= new Dictionary<string, float>();
			if (!value) setAt.Remove(name);
			else if (!setAt.ContainsKey(name)) setAt[name] = Time.time;
		}
		internal void Tick() {
			fired ??= new Dictionary<string, float>();
			foreach (var e in events) {
				float from = e.parameter == null ? gameObject.activeSince : GetBool(e.parameter) ? setAt[e.parameter] : float.NaN;
				if (Time.time - from >= e.time && !(fired.TryGetValue(e.method, out float f) && f == from)) {
					fired[e.method] = from;
					gameObject.SendMessage(e.method);
				}
			}
		}
	}

	public class AudioSource : Behaviour {
		public bool mute;
		public void PlayOneShot(AudioClip clip) {
			if (!mute) Console.WriteLine("sound: " + clip.name);
		}
	}

	public class AudioClip : Object {
	}

	public class Sprite : Object {
	}

	public class AudioListener : Behaviour {
	}

	public class SpriteRenderer : Behaviour {
		public Sprite sprite;
	}

	public class Rigidbody2D : Component {
		public float mass = 1f;
		internal Vector3 velocity;
		/// <summary>
		/// mode is ignored, so both modes change velocity at once by force divided by mass, whereas
		/// Unity's Force mode spreads the force over the physics step.
		/// </summary>
		public void AddForce(Vector2 force, ForceMode2D mode) => velocity += (Vector3)force * (1f / mass);
	}

	// A circle.
	public class Collider2D : Behaviour {
		public float radius = 0.5f;
	}

	public class WaitForSeconds {
		public readonly float seconds;
		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}

	public class RectTransform {
		public Vector2 sizeDelta;
		public Vector3 localPosition, localEulerAngles;
	}

	public static class Social {
		public static ISocialPlatform Active;
		public static ILocalUser localUser => Active.localUser;
		public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
	}
}

namespace UnityEngine.SocialPlatforms {
	public interface ISocialPlatform {
		ILocalUser localUser { get; }
		void ReportScore(long score, string board, Action<bool> callback);
	}

	public interface ILocalUser {
		void Authenticate(Action<bool> callback);
	}
}

namespace UnityEngine.SceneManagement {
	// The start registers a builder for each level.
	public static class SceneManager {
		public static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();
		internal static int? pending;
		internal static int loaded;
		public static void LoadScene(int sceneBuildIndex) => pending = sceneBuildIndex;
	}
}

namespace UnityEngine.UI {
	public class Text : Behaviour {
		public string text;
	}

	public class Image : Behaviour {
		public Sprite sprite;
		public Color color;
		public RectTransform rectTransform = new RectTransform();
		Sprite overridden;
		public Sprite overrideSprite {
			get => overridden ?? sprite;
			set => overridden = value;
		}
	}

	public class Button : Behaviour {
		public Image image => GetComponent<Image>();
	}
}
