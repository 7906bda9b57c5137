// Stand-in for the frame loop that the Unity engine runs, not Unity itself. The host in example/
// builds a scene with new GameObjects, then calls Frame for each step and Unload before the next scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class Engine {
		public static List<GameObject> objects = new List<GameObject>();
		/// <summary>Set by Application.LoadLevel; the host loads it after the frame.</summary>
		public static string level;
		public static bool quit;
		/// <summary>Keys pressed, seen by Input in the next frame.</summary>
		public static HashSet<KeyCode> keys = new HashSet<KeyCode>();
		internal static List<Object> destroys = new List<Object>();
		static List<(MonoBehaviour b, IEnumerator routine, float at)> routines = new List<(MonoBehaviour, IEnumerator, float)>();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		/// <summary>One frame: Awake and OnEnable, Start, Update, the agents' moves, due coroutines,
		/// OnTriggerEnter, then the destroys and OnDisable. Objects created in it join the next one.</summary>
		public static void Frame (float dt) {
			Time.deltaTime = dt;
			Time.time += dt;
			List<MonoBehaviour> all = Behaviours();
			all.ForEach(Live);
			foreach (MonoBehaviour b in all.Where(b => b.live && !b.started)) {
				b.started = true;
				Call(b, "Start");
			}
			foreach (MonoBehaviour b in all.Where(b => b.live)) {
				Call(b, "Update");
			}
			foreach (NavMeshAgent a in Active<NavMeshAgent>().Where(a => a.enabled)) {
				Vector3 p = a.transform.position, d = a.destination - p;
				float step = a.speed * dt;
				a.transform.position = d.magnitude <= step ? a.destination : p + d * (step / d.magnitude);
			}
			foreach (var r in routines.Where(r => r.at <= Time.time).ToList()) {
				routines.Remove(r);
				Resume(r.b, r.routine);
			}
			Triggers();
			foreach (Object o in destroys) {
				Destroy(o);
			}
			destroys.Clear();
			all.ForEach(Live);
			keys.Clear();
		}

		/// <summary>Ends the scene: OnDisable for each live behaviour, and no objects left.</summary>
		public static void Unload () {
			foreach (MonoBehaviour b in Behaviours().Where(b => b.live)) {
				b.live = false;
				Call(b, "OnDisable");
			}
			objects.Clear();
			routines.Clear();
			touching.Clear();
			destroys.Clear();
			level = null;
		}

		internal static void Resume (MonoBehaviour b, IEnumerator routine) {
			if (routine.MoveNext()) {
				routines.Add((b, routine, Time.time + (routine.Current is WaitForSeconds w ? w.seconds : 0)));
			}
		}

		/// <summary>The components of type T on active objects.</summary>
		public static List<T> Active<T> () { return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToList(); }

		static List<MonoBehaviour> Behaviours () { return objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList(); }

		static void Live (MonoBehaviour b) {
			bool on = b.enabled && b.gameObject.activeInHierarchy;
			if (on && !b.awoken) {
				b.awoken = true;
				Call(b, "Awake");
			}
			if (on != b.live) {
				b.live = on;
				Call(b, on ? "OnEnable" : "OnDisable");
			}
		}

		static void Triggers () {
			List<Collider> colliders = Active<Collider>();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < colliders.Count; i++) {
				for (int j = i + 1; j < colliders.Count; j++) {
					Collider a = colliders[i], c = colliders[j];
					if (a.gameObject == c.gameObject || (a.transform.position - c.transform.position).magnitude >= a.radius + c.radius) {
						continue;
					}
					now.Add((a, c));
					if (!touching.Contains((a, c))) {
						Send(a.gameObject, c);
						Send(c.gameObject, a);
					}
				}
			}
			touching = now;
		}

		static void Send (GameObject o, Collider other) {
			foreach (MonoBehaviour b in o.components.OfType<MonoBehaviour>().Where(b => b.live)) {
				Call(b, "OnTriggerEnter", other);
			}
		}

		static void Destroy (Object o) {
			if (o is GameObject g) {
				g.transform.parent = null;
				foreach (GameObject d in Descendants(g)) {
					d.destroyed = true;
					d.components.ForEach(c => c.destroyed = true);
					objects.Remove(d);
				}
			}
		}

		static IEnumerable<GameObject> Descendants (GameObject g) {
			return new[] { g }.Concat(g.transform.children.SelectMany(c => Descendants(c.gameObject))).ToList();
		}

		/// <summary>Calls a method of Unity's, such as Start or OnTriggerEnter, where the behaviour has it;
		/// an exception is logged, as Unity does, and the frame goes on.</summary>
		static void Call (MonoBehaviour b, string method, params object[] args) {
			try {
				b.GetType().GetMethod(method, Any)?.Invoke(b, args);
			}
			catch (TargetInvocationException e) {
				Debug.Log(e.InnerException);
			}
		}

		/// <summary>Points the fields of a copy that refer into the copied hierarchy at the copies, and
		/// gives it arrays of its own.</summary>
		internal static void Remap (Object o, Dictionary<Object, Object> map) {
			for (Type t = o.GetType(); t != null; t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(Any | BindingFlags.DeclaredOnly)) {
					object v = f.GetValue(o);
					if (v is Object u && map.TryGetValue(u, out Object copy)) {
						f.SetValue(o, copy);
					}
					else if (v is Array a) {
						a = (Array)a.Clone();
						if (a is Object[] items) {
							for (int i = 0; i < items.Length; i++) {
								if (items[i] != null && map.TryGetValue(items[i], out Object c)) {
									items[i] = c;
								}
							}
						}
						f.SetValue(o, a);
					}
				}
			}
		}
	}
}
