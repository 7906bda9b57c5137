// Stand-in for the Unity engine (UnityEngine), not Unity itself: plain C# objects, components, maths and
// prefs with only the members that the game's scripts, the host in example/ and the tests call.
// The frame loop that Unity runs is in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using N = System.Numerics;

namespace UnityEngine {
	public class Object {
		public string name;
		internal bool destroyed;

		public static implicit operator bool (Object o) { return o != null && !o.destroyed; }

		/// <summary>Done at the end of the frame.</summary>
		public static void Destroy (Object o) { Engine.destroys.Add(o); }

		/// <summary>Copies a GameObject with its children and components; references inside the copied
		/// hierarchy are pointed at the copies, as Unity does.</summary>
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
			var map = new Dictionary<Object, Object>();
			GameObject copy = ((GameObject)original).Copy(map, null);
			foreach (Object o in map.Values) {
				Engine.Remap(o, map);
			}
			// Only the root's position and rotation are set here, and the children keep the copied
			// world positions. In Unity, children move with their parent.
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}

		internal Object Clone () { return (Object)MemberwiseClone(); }

		public override string ToString () { return name; }
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public bool activeSelf = true;
		public Transform transform;
		internal List<Component> components = new List<Component>();

		public GameObject (string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public bool activeInHierarchy { get { return activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public bool CompareTag (string t) { return tag == t; }
		/// <summary>
		/// Only the flag changes here, and OnEnable or OnDisable runs at the next Engine.Frame.
		/// Unity calls them during SetActive.
		/// </summary>
		public void SetActive (bool value) { activeSelf = value; }

		public void SetActiveRecursively (bool value) {
			activeSelf = value;
			foreach (Transform child in transform.children) {
				child.gameObject.SetActiveRecursively(value);
			}
		}

		public T GetComponent<T> () { return components.OfType<T>().FirstOrDefault(); }
		public T[] GetComponents<T> () { return components.OfType<T>().ToArray(); }

		/// <summary>
		/// Awake waits for the next Engine.Frame in this stub, whereas Unity calls it within
		/// AddComponent on an active object.
		/// </summary>
		public T AddComponent<T> () where T : Component, new() {
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		/// <summary>Finds active objects only.</summary>
		public static GameObject FindGameObjectWithTag (string t) { return Engine.objects.FirstOrDefault(o => o.tag == t && o.activeInHierarchy); }

		internal GameObject Copy (Dictionary<Object, Object> map, Transform parent) {
			var g = (GameObject)Clone();
			map[this] = g;
			g.components = components.Select(c => { var n = (Component)c.Clone(); n.gameObject = g; map[c] = n; return n; }).ToList();
			g.transform = (Transform)map[transform];
			g.transform.children = new List<Transform>();
			g.transform.parent = parent;
			foreach (Transform child in transform.children) {
				child.gameObject.Copy(map, g.transform);
			}
			Engine.objects.Add(g);
			return g;
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T> () { return gameObject.GetComponent<T>(); }
		public override string ToString () { return gameObject.name; }
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started, live;
		public void StartCoroutine (IEnumerator routine) { Engine.Resume(this, routine); }
	}

	public class WaitForSeconds {
		public float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	/// <summary>Positions and rotations are world values; moving a parent does not move its children.</summary>
	public class Transform : Component {
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		internal List<Transform> children = new List<Transform>();
		Transform parentTransform;

		public Transform parent {
			get { return parentTransform; }
			set { parentTransform?.children.Remove(this); parentTransform = value; value?.children.Add(this); }
		}
		public int childCount { get { return children.Count; } }
		public Transform GetChild (int i) { return children[i]; }
		public Transform Find (string n) { return children.FirstOrDefault(c => c.gameObject.name == n); }
	}

	public class Camera : Behaviour { }
	public class Animation : Behaviour { }
	public class AudioSource : Behaviour {
		public bool isPlaying;
		/// <summary>
		/// isPlaying stays true once set in this stub, unlike Unity, where it turns false when the
		/// clip ends.
		/// </summary>
		public void Play () { isPlaying = true; }
	}

	public class Animator : Behaviour {
		Dictionary<string, object> values;
		public void SetInteger (string n, int v) { (values ??= new Dictionary<string, object>())[n] = v; }
		public void SetBool (string n, bool v) { (values ??= new Dictionary<string, object>())[n] = v; }
		public int GetInteger (string n) { return values?.GetValueOrDefault(n) is int v ? v : 0; }
		public bool GetBool (string n) { return values?.GetValueOrDefault(n) is bool v && v; }
		/// <summary>
		/// Play changes nothing in this stub, unlike Unity's Animator, which moves to the named
		/// state.
		/// </summary>
		public void Play (string state) { }
	}

	/// <summary>A sphere of this radius, where Unity would have a collider's shape.</summary>
	public class Collider : Component {
		public float radius = 1;
	}

	public struct NavMeshHit { }

	/// <summary>Moves its object straight toward destination at speed each frame (Engine.Frame).</summary>
	public class NavMeshAgent : Behaviour {
		public Vector3 destination;
		public float speed;
		public float baseOffset;
		public bool updateRotation = true;
		/// <summary>
		/// This stub returns the destination itself, since agents here move straight. Unity gives
		/// the next corner of the agent's path.
		/// </summary>
		public Vector3 steeringTarget { get { return destination; } }
	}

	public class Terrain : Behaviour {
		public TerrainData terrainData = new TerrainData();
	}

	public class TerrainData {
		public Vector3 size = new Vector3(1000, 600, 1000);
		/// <summary>[z, x], each 0 to 1 of size.y; flat where null.</summary>
		public float[,] heights;

		public Vector3 GetInterpolatedNormal (float x, float y) {
			if (heights == null) {
				return Vector3.up;
			}
			int rows = heights.GetLength(0), cols = heights.GetLength(1);
			int i = Math.Clamp((int)(x * (cols - 1)), 0, cols - 2), j = Math.Clamp((int)(y * (rows - 1)), 0, rows - 2);
			float dx = (heights[j, i + 1] - heights[j, i]) * size.y / (size.x / (cols - 1));
			float dz = (heights[j + 1, i] - heights[j, i]) * size.y / (size.z / (rows - 1));
			return new Vector3(-dx, 1, -dz).normalized;
		}
	}

	public struct Vector2 {
		public float x, y;
		public Vector2 (float x, float y) { this.x = x; this.y = y; }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		internal Vector3 (N.Vector3 v) : this(v.X, v.Y, v.Z) { }
		internal N.Vector3 n { get { return new N.Vector3(x, y, z); } }

		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public float magnitude { get { return n.Length(); } }
		public Vector3 normalized { get { return new Vector3(N.Vector3.Normalize(n)); } }
		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3(a.n + b.n); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3(a.n - b.n); }
		public static Vector3 operator * (Vector3 a, float f) { return new Vector3(a.n * f); }
		public override string ToString () { return "(" + x + ", " + y + ", " + z + ")"; }
	}

	public struct Quaternion {
		N.Quaternion q;
		Quaternion (N.Quaternion q) { this.q = q; }

		public static Quaternion identity { get { return new Quaternion(N.Quaternion.Identity); } }
		public static Quaternion operator * (Quaternion a, Quaternion b) { return new Quaternion(a.q * b.q); }
		public static Vector3 operator * (Quaternion a, Vector3 v) { return new Vector3(N.Vector3.Transform(v.n, a.q)); }
		public static Quaternion Slerp (Quaternion a, Quaternion b, float t) { return new Quaternion(N.Quaternion.Slerp(a.q, b.q, Math.Clamp(t, 0, 1))); }

		public static Quaternion FromToRotation (Vector3 from, Vector3 to) {
			N.Vector3 f = N.Vector3.Normalize(from.n), t = N.Vector3.Normalize(to.n), axis = N.Vector3.Cross(f, t);
			if (axis.Length() < 1e-6f) {
				return identity;
			}
			return new Quaternion(N.Quaternion.CreateFromAxisAngle(N.Vector3.Normalize(axis), MathF.Acos(Math.Clamp(N.Vector3.Dot(f, t), -1, 1))));
		}

		/// <summary>The rotation that turns +z to forward, with up kept as near as it can be.</summary>
		public static Quaternion LookRotation (Vector3 forward, Vector3 up) {
			N.Vector3 z = N.Vector3.Normalize(forward.n), x = N.Vector3.Normalize(N.Vector3.Cross(up.n, z)), y = N.Vector3.Cross(z, x);
			return new Quaternion(N.Quaternion.CreateFromRotationMatrix(new N.Matrix4x4(x.X, x.Y, x.Z, 0, y.X, y.Y, y.Z, 0, z.X, z.Y, z.Z, 0, 0, 0, 0, 1)));
		}
	}

	public struct Color {
		public float r, g, b, a;
		public Color (float r, float g, float b) { this.r = r; this.g = g; this.b = b; a = 1; }
		public static Color white { get { return new Color(1, 1, 1); } }
		public static Color grey { get { return new Color(0.5f, 0.5f, 0.5f); } }
	}

	public static class Mathf {
		public static float Lerp (float a, float b, float t) { return a + (b - a) * Math.Clamp(t, 0, 1); }
	}

	public static class Random {
		static System.Random random = new System.Random();
		/// <summary>The maximum is excluded, as in Unity's int overload.</summary>
		public static int Range (int min, int max) { return random.Next(min, max); }
	}

	public static class Time {
		public static float time;
		public static float deltaTime;
	}

	public static class Debug {
		public static void Log (object message) { Console.WriteLine(message); }
	}

	/// <summary>Kept in the file given to Load, so that they survive the next start; in memory only when it is null.</summary>
	public static class PlayerPrefs {
		static Dictionary<string, int> prefs = new Dictionary<string, int>();
		static string file;

		public static void Load (string path) {
			file = path;
			prefs = path != null && File.Exists(path) ? File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1])) : new Dictionary<string, int>();
		}
		public static bool HasKey (string key) { return prefs.ContainsKey(key); }
		public static int GetInt (string key) { return prefs.GetValueOrDefault(key); }

		public static void SetInt (string key, int value) {
			prefs[key] = value;
			if (file != null) {
				// Each SetInt rewrites the whole file in this stub, whereas Unity writes prefs to
				// disk on Save or on quitting.
				File.WriteAllLines(file, prefs.Select(p => p.Key + "=" + p.Value));
			}
		}
	}

	public static class Application {
		/// <summary>The host swaps the scene after the frame.</summary>
		public static void LoadLevel (string name) { Engine.level = name; }
		public static void Quit () { Engine.quit = true; Debug.Log("Application.Quit"); }
		/// <summary>
		/// This stub only logs the URL, whereas Unity opens it.
		/// </summary>
		public static void OpenURL (string url) { Debug.Log("OpenURL " + url); }
	}

	public enum KeyCode { Escape }

	public static class Input {
		public static bool GetKeyDown (KeyCode key) { return Engine.keys.Contains(key); }
	}
}
