// Stand-in for the Unity engine (UnityEngine), not Unity itself: objects, components, messages, coroutines,
// box contacts, scene loads by name and frames, run by the host through Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using GooglePlayGames;

namespace UnityEngine {
	public class Object {
		public string name;
		internal bool dead;
		Object Live => dead ? null : this;
		public static bool operator ==(Object a, Object b) => ReferenceEquals(a?.Live, b?.Live);
		public static bool operator !=(Object a, Object b) => !(a == b);

		internal static GameObject Go(Object o) => o as GameObject ?? ((Component)o).gameObject;
		public static T Instantiate<T>(T original) where T : Object => Instantiate(original, Go(original).transform.position, Go(original).transform.rotation);
		// Copies the object with its children and components; references into the copied hierarchy point at the copies.
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object {
			Dictionary<Object, Object> map = new();
			var g = Copy(Go(original), null, map);
			foreach(var c in map.Values.OfType<Component>())
				for(var t = c.GetType(); t != typeof(Object); t = t.BaseType)
					foreach(var f in t.GetFields(Engine.Declared))
						if(f.GetValue(c) is Object o && map.TryGetValue(o, out var n))
							f.SetValue(c, n);
			g.transform.position = position;
			g.transform.rotation = rotation;
			Engine.Wake(g.Tree());
			return (T)map[original];
		}
		static GameObject Copy(GameObject s, Transform parent, Dictionary<Object, Object> map) {
			// The copy keeps the source's name, where Unity appends (Clone) to the name of the
			// copied root.
			var g = new GameObject(s.name) { tag = s.tag, layer = s.layer, activeSelf = s.activeSelf };
			map[s] = g;
			map[s.transform] = g.transform;
			g.transform.parent = parent;
			g.transform.localPosition = s.transform.localPosition;
			g.transform.rotation = s.transform.rotation;
			foreach(var c in s.comps.Skip(1)) {
				// The shallow copy takes every field, private ones too, and shares lists and
				// arrays with the source; Unity copies only serialized fields, each into the
				// copy's own, and starts the others fresh.
				var n = (Component)c.MemberwiseClone();
				if(n is MonoBehaviour b)
					b.awake = b.started = false;
				g.comps.Add(n);
				map[c] = n;
			}
			foreach(var t in s.transform.children)
				Copy(t.gameObject, g.transform, map);
			return g;
		}
		/// <summary>
		/// Only a GameObject is accepted, where Unity's Destroy also takes a component, and neither
		/// OnDisable nor OnDestroy is sent.
		/// </summary>
		public static void Destroy(GameObject o) => Engine.doomed.Add(o);
		public static void DontDestroyOnLoad(Object o) => Go(o).keep = true;
		public static T FindObjectOfType<T>() where T : Object => Engine.Objects.SelectMany(g => g.comps).OfType<T>().FirstOrDefault();
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public int layer;
		public bool activeSelf { get; internal set; } = true;
		internal bool prefab, keep;
		internal List<Component> comps = new();
		public Transform transform;
		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.all.Add(this);
		}
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		internal bool Runs => !dead && activeInHierarchy && !transform.root.gameObject.prefab;
		internal IEnumerable<GameObject> Tree() => transform.children.SelectMany(c => c.gameObject.Tree()).Prepend(this);
		/// <summary>
		/// Unlike Unity, adding a behaviour sends no Awake or OnEnable at once; it gets Start in
		/// the next frame.
		/// </summary>
		public T AddComponent<T>() where T : Component, new() {
			var c = new T { gameObject = this };
			comps.Add(c);
			return c;
		}
		public T GetComponent<T>() => comps.OfType<T>().FirstOrDefault();
		/// <summary>
		/// Deactivating sends no OnDisable, unlike Unity.
		/// </summary>
		public void SetActive(bool value) {
			bool wakes = value && !activeSelf;
			activeSelf = value;
			if(wakes)
				Engine.Wake(Tree());
		}
		/// <summary>
		/// A tag that is not defined gives null here, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindWithTag(string tag) => Engine.Objects.FirstOrDefault(g => g.tag == tag);
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class Transform : Component {
		Transform up;
		internal List<Transform> children = new();
		public Vector3 localPosition;
		public Quaternion rotation = Quaternion.identity;
		/// <summary>
		/// Setting the parent keeps the local position, where Unity keeps the world position;
		/// position adds only the parent's position, without its rotation or scale.
		/// </summary>
		public Transform parent {
			get => up;
			set {
				up?.children.Remove(this);
				up = value;
				up?.children.Add(this);
			}
		}
		public Transform root => up == null ? this : up.root;
		public Vector3 position {
			get => up == null ? localPosition : up.position + localPosition;
			set => localPosition = up == null ? value : value - up.position;
		}
		public void Translate(Vector3 v) => localPosition += v;
		public void Rotate(Vector3 eulers) => rotation.eulerAngles += eulers;
	}

	public class Behaviour : Component { public bool enabled = true; }

	public class MonoBehaviour : Behaviour {
		internal bool awake, started;
		public void StartCoroutine(IEnumerator routine) => Engine.Step(this, routine);
		public static void print(object message) => Debug.Log(message);
	}

	public class HideInInspector : Attribute { }
	public class Sprite : Object { }
	public class AudioClip : Object { }

	public class AudioSource : Behaviour { public void PlayOneShot(AudioClip clip) => Debug.Log("sound: " + clip.name); }

	public class Animator : Behaviour {
		/// <summary>
		/// Unity's parameters is an array of definitions; here it maps each name set to its last
		/// value, and any name is accepted.
		/// </summary>
		public Dictionary<string, object> parameters = new();
		public string state;
		public void SetBool(string name, bool value) => parameters[name] = value;
		public void SetInteger(string name, int value) => parameters[name] = value;
		public void Play(string stateName, int layer) => state = stateName;
	}

	public struct Bounds { public Vector3 extents; }
	public class SpriteRenderer : Component { public Bounds bounds; }
	/// <summary>
	/// The body is placed at once, where Unity moves it during the next physics step.
	/// </summary>
	public class Rigidbody2D : Component { public void MovePosition(Vector2 p) => transform.position = p; }

	public class Collider2D : Behaviour {
		public bool isTrigger;
		/// <summary>
		/// Boxes overlap by centre and size alone, without the scale, rotation or offset that Unity
		/// applies.
		/// </summary>
		internal Vector2 Half => ((BoxCollider2D)this).size * 0.5f;
		internal bool Overlaps(Collider2D o) {
			Vector2 a = transform.position, b = o.transform.position;
			return Math.Abs(a.x - b.x) < Half.x + o.Half.x && Math.Abs(a.y - b.y) < Half.y + o.Half.y;
		}
	}

	public class BoxCollider2D : Collider2D { public Vector2 size = new Vector2(1, 1); }
	public class Collision2D { public Collider2D collider; }
	public struct RaycastHit2D { public Collider2D collider; }

	public struct LayerMask {
		public int value;
		public static implicit operator int(LayerMask m) => m.value;
		public static implicit operator LayerMask(int v) => new() { value = v };
	}

	public static class Physics2D {
		// The nearest box on a layer in the mask that the ray meets within distance.
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) {
			var hit = new RaycastHit2D();
			foreach(var c in Engine.Colliders().Where(c => (layerMask >> c.gameObject.layer & 1) != 0)) {
				Vector2 p = c.transform.position, h = c.Half;
				float near = 0, far = distance;
				// A zero direction divides to an infinity, which Min and Max handle.
				for(int i = 0; i < 2; i++) {
					float a = (p[i] - h[i] - origin[i]) / direction[i], b = (p[i] + h[i] - origin[i]) / direction[i];
					near = Math.Max(near, Math.Min(a, b));
					far = Math.Min(far, Math.Max(a, b));
				}
				if(near <= far)
					(hit.collider, distance) = (c, near);
			}
			return hit;
		}
	}

	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) => (this.x, this.y) = (x, y);
		public float this[int i] => i == 0 ? x : y;
		public static Vector2 right => new(1, 0);
		public static Vector2 operator +(Vector2 a, Vector2 b) => new(a.x + b.x, a.y + b.y);
		public static Vector2 operator -(Vector2 a, Vector2 b) => new(a.x - b.x, a.y - b.y);
		public static Vector2 operator *(Vector2 a, float d) => new(a.x * d, a.y * d);
		public static bool operator ==(Vector2 a, Vector2 b) => ((Vector3)(a - b)).magnitude < 1e-5f;
		public static bool operator !=(Vector2 a, Vector2 b) => !(a == b);
		public static implicit operator Vector2(Vector3 v) => new(v.x, v.y);
		public static implicit operator Vector3(Vector2 v) => new(v.x, v.y, 0);
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z = 0) => (this.x, this.y, this.z) = (x, y, z);
		public static Vector3 right => new(1, 0);
		public static Vector3 up => new(0, 1);
		public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
		public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDelta) {
			var d = target - current;
			return d.magnitude <= maxDelta ? target : current + d * (maxDelta / d.magnitude);
		}
	}

	public struct Quaternion { public Vector3 eulerAngles; public static Quaternion identity => new(); }

	public struct Color {
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1) => (this.r, this.g, this.b, this.a) = (r, g, b, a);
		public static Color black => new(0, 0, 0);
		public static Color white => new(1, 1, 1);
		static Color Add(Color a, Color b, float t) => new(a.r + b.r * t, a.g + b.g * t, a.b + b.b * t, a.a + b.a * t);
		public static Color Lerp(Color a, Color b, float t) => Add(a, Add(b, a, -1), Math.Clamp(t, 0, 1));
		// Approximate, as Unity's.
		public static bool operator ==(Color x, Color y) {
			var d = Add(x, y, -1);
			return d.r * d.r + d.g * d.g + d.b * d.b + d.a * d.a < 1e-10f;
		}
		public static bool operator !=(Color x, Color y) => !(x == y);
	}

	public static class Mathf {
		public static float Abs(float f) => Math.Abs(f);
		public static float MoveTowards(float current, float target, float maxDelta) => Math.Abs(target - current) <= maxDelta ? target : current + Math.Sign(target - current) * maxDelta;
		public static float Repeat(float t, float length) => t - (float)Math.Floor(t / length) * length;
	}

	public static class Random {
		static System.Random r = new();
		public static float Range(float min, float max) => min + r.Next(16777217) / 16777216f * (max - min);
		public static int Range(int min, int max) => r.Next(min, max);
	}

	public static class Time { public static float time, deltaTime, unscaledDeltaTime, timeScale = 1; }

	public static class Input {
		internal static HashSet<string> down = new(), next = new();
		/// <summary>
		/// A name never pressed gives false, where Unity throws for a button that is not set up in
		/// its input settings.
		/// </summary>
		public static bool GetButtonDown(string buttonName) => down.Contains(buttonName);
	}

	public static class Debug {
		public static void Log(object message) => Console.WriteLine(message);
	}

	// Kept in the file at path.
	public static class PlayerPrefs {
		public static string path;
		static Dictionary<string, int> Read() => File.Exists(path) ? File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1])) : new();
		public static int GetInt(string key, int defaultValue) => Read().TryGetValue(key, out var v) ? v : defaultValue;
		/// <summary>
		/// Each SetInt rewrites the file at once, where Unity holds changes until Save or quit.
		/// </summary>
		public static void SetInt(string key, int value) {
			var all = Read();
			all[key] = value;
			File.WriteAllLines(path, all.Select(p => p.Key + "=" + p.Value));
		}
	}

	public class AsyncOperation { public bool isDone; }

	public class WaitForSeconds { internal float seconds; public WaitForSeconds(float seconds) => this.seconds = seconds; }

	public static class Application {
		public static string bundleIdentifier;
		public static void LoadLevel(string name) => LoadLevelAsync(name);
		public static AsyncOperation LoadLevelAsync(string name) {
			if(!Engine.builders.ContainsKey(name)) {
				Debug.Log("error: no scene " + name);
				return null;
			}
			Engine.pending = name;
			return Engine.loading = new AsyncOperation();
		}
		public static void Quit() {
			Debug.Log("quit");
			Engine.quit = true;
		}
		public static void OpenURL(string url) => Debug.Log("open url: " + url);
	}

	// Unity's social API, served by the Play Games stand-in; sign-in fails until Play Games is the active platform.
	public static class Social {
		public static PlayGamesPlatform Active;
		public static PlayGamesPlatform localUser => PlayGamesPlatform.Instance;
		public static void ReportScore(long score, string board, Action<bool> callback) => localUser.ReportScore(score, board, callback);
	}

	// Not Unity's: the host's side of the stand-in, holding the world's objects, the scene builders and the frame loop.
	public static class Engine {
		public static Dictionary<string, Action> builders = new();
		public static string scene;
		public static bool quit;
		internal static List<GameObject> all = new();
		internal static HashSet<GameObject> doomed = new();
		internal static string pending;
		internal static AsyncOperation loading;
		static bool building;
		static int frame;
		static List<(MonoBehaviour owner, IEnumerator e, Func<bool> ready)> running = new();
		static HashSet<(Collider2D, Collider2D)> touching = new();

		public static IEnumerable<GameObject> Objects => all.Where(g => g.Runs).ToList();
		public static GameObject Prefab(string name) => new GameObject(name) { prefab = true };
		public static void Press(string button) => Input.next.Add(button);
		internal static IEnumerable<Collider2D> Colliders() => Objects.SelectMany(g => g.comps.OfType<Collider2D>()).Where(c => c.enabled);
		static List<MonoBehaviour> Behaviours() => Objects.SelectMany(g => g.comps.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();

		internal const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static Dictionary<(Type, string), MethodInfo> methods = new();
		// Sends a message by name to the method of that name, private ones too, searched up the base classes.
		static void Send(object o, string name, object arg = null) {
			if(!methods.TryGetValue((o.GetType(), name), out var m)) {
				for(var t = o.GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
					m = t.GetMethod(name, Engine.Declared);
				methods[(o.GetType(), name)] = m;
			}
			m?.Invoke(o, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { arg }, null);
		}
		static void Each(string name) {
			foreach(var b in Behaviours())
				if(b.started && b.enabled && b.gameObject.Runs)
					Send(b, name);
		}

		// All Awake, then OnEnable, for objects that run; nothing while a scene is being built.
		internal static void Wake(IEnumerable<GameObject> objects) {
			if(building)
				return;
			var bs = objects.Where(g => g.Runs).SelectMany(g => g.comps.OfType<MonoBehaviour>()).ToList();
			foreach(var b in bs.Where(b => !b.awake)) {
				b.awake = true;
				Send(b, "Awake");
			}
			foreach(var b in bs.Where(b => b.enabled))
				Send(b, "OnEnable");
		}

		// Runs a coroutine to its next yield; what it yielded says when it resumes.
		internal static void Step(MonoBehaviour owner, IEnumerator e) {
			if(!e.MoveNext())
				return;
			var (y, f, t) = (e.Current, frame, Time.time);
			running.Add((owner, e, () => f < frame && (y is WaitForSeconds w ? Time.time - t >= w.seconds : !(y is AsyncOperation a) || a.isDone)));
		}

		// A frame; input, such as a click, is handled after Start.
		public static void Frame(float dt, Action input = null) {
			frame++;
			(Input.down, Input.next) = (Input.next, new());
			Time.unscaledDeltaTime = dt;
			Time.deltaTime = dt * Time.timeScale;
			Time.time += Time.deltaTime;
			foreach(var b in Behaviours().Where(b => !b.started)) {
				b.started = true;
				Send(b, "Start");
			}
			input?.Invoke();
			if(Time.timeScale > 0) {
				// FixedUpdate runs once a frame with that frame's deltaTime, where Unity runs it
				// on a fixed step, zero or more times a frame.
				Each("FixedUpdate");
				Contacts();
			}
			Each("Update");
			running.RemoveAll(c => !c.owner.gameObject.Runs);
			foreach(var c in running.Where(c => c.ready()).ToList()) {
				running.Remove(c);
				Step(c.owner, c.e);
			}
			Each("LateUpdate");
			Destroyed();
			if(pending != null)
				Load(pending);
		}

		static void Destroyed() {
			foreach(var g in doomed.SelectMany(g => g.Tree()).ToList()) {
				g.dead = true;
				g.comps.ForEach(c => c.dead = true);
				g.transform.parent?.children.Remove(g.transform);
				all.Remove(g);
			}
			doomed.Clear();
		}

		// Boxes that start to overlap get one message each side.
		static void Contacts() {
			var cs = Colliders().ToList();
			HashSet<(Collider2D, Collider2D)> now = new();
			for(int i = 0; i < cs.Count; i++)
				for(int j = i + 1; j < cs.Count; j++) {
					Collider2D a = cs[i], b = cs[j];
					if(!a.Overlaps(b) || !now.Add((a, b)) || touching.Contains((a, b)))
						continue;
					// Only enter messages are sent, and no Rigidbody2D is needed, where Unity also
					// sends Stay and Exit and needs a body on one side.
					bool trigger = a.isTrigger || b.isTrigger;
					foreach(var (x, y) in new[] { (a, b), (b, a) })
						foreach(var m in x.gameObject.comps.OfType<MonoBehaviour>().ToList())
							Send(m, trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D", trigger ? y : new Collision2D { collider = y });
				}
			touching = now;
		}

		// Destroys every object not kept by DontDestroyOnLoad, runs the scene's builder, then wakes what it made.
		public static void Load(string name) {
			doomed.UnionWith(all.Where(g => !g.transform.root.gameObject.keep));
			Destroyed();
			pending = null;
			scene = name;
			int made = all.Count;
			building = true;
			builders[name]();
			building = false;
			Wake(all.Skip(made).ToList());
			if(loading != null)
				loading.isDone = true;
		}
	}
}
