// Stand-in for Unity's objects, scripts, coroutines and frame loop: plain code that lets the game's scripts run.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public abstract class Object {
		public static implicit operator bool (Object o) {
			if ((object)o == null) {
				return false;
			}
			GameObject g = o as GameObject ?? ((Component)o).gameObject;
			return !g.destroyed;
		}

		public static void Destroy (GameObject obj, float t = 0f) {
			if (obj.destroyAt < 0 || Engine.time + t < obj.destroyAt) {
				obj.destroyAt = Engine.time + t;
			}
		}

		public static GameObject Instantiate (GameObject original, Vector3 position, Quaternion rotation) {
			GameObject g = new GameObject (original.name + "(Clone)");
			g.tag = original.tag;
			g.layer = original.layer;
			g.transform.localScale = original.transform.localScale;
			g.transform.position = position;
			g.transform.rotation = rotation;
			// Only the root's components are copied and the clone is always active; Unity also
			// copies the children and keeps the clone of an inactive original inactive.
			foreach (Component c in original.components) {
				if (!(c is Transform)) {
					g.components.Add (c.Copy (g));
				}
			}
			Engine.Awake (g);
			return g;
		}
	}

	public class GameObject : Object {
		public string name;
		public string tag = "Untagged";
		public int layer;
		public bool activeSelf = true;
		internal bool destroyed;
		internal double destroyAt = -1;
		internal readonly List<Component> components = new List<Component> ();
		public readonly Transform transform;

		public GameObject (string name) {
			this.name = name;
			transform = AddComponent<Transform> ();
			Engine.objects.Add (this);
		}

		public T AddComponent<T> () where T : Component, new() {
			T c = new T ();
			c.gameObject = this;
			components.Add (c);
			return c;
		}

		public T GetComponent<T> () where T : class {
			foreach (Component c in components) {
				if (c is T) {
					return c as T;
				}
			}
			return null;
		}

		public T GetComponentInChildren<T> (bool includeInactive) where T : class {
			T found = GetComponent<T> ();
			foreach (Transform child in transform.children) {
				if (found == null && (includeInactive || child.gameObject.activeSelf)) {
					found = child.gameObject.GetComponentInChildren<T> (includeInactive);
				}
			}
			return found;
		}

		/// <summary>
		/// Only this object's flag changes in this stub; Unity also hides its children and sends
		/// OnDisable or OnEnable.
		/// </summary>
		public void SetActive (bool value) {
			activeSelf = value;
		}

		public bool CompareTag (string tag) {
			return this.tag == tag;
		}

		/// <summary>
		/// A message with no receiver is silent here, while Unity's default option logs an error.
		/// </summary>
		public void SendMessage (string methodName, object value = null) {
			foreach (Component c in components.ToArray ()) {
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null && !destroyed && activeSelf) {
					b.Call (methodName, value);
				}
			}
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T> () where T : class {
			return gameObject.GetComponent<T> ();
		}

		public bool CompareTag (string tag) {
			return gameObject.CompareTag (tag);
		}

		internal virtual Component Copy (GameObject g) {
			Component c = (Component)MemberwiseClone ();
			c.gameObject = g;
			return c;
		}
	}

	public class Transform : Component {
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3 (1, 1, 1);
		public Quaternion rotation;
		internal readonly List<Transform> children = new List<Transform> ();
		Transform parentTransform;

		public Transform parent {
			get { return parentTransform; }
			// Unlike Unity, which by default keeps the world position and accepts null, this
			// setter keeps localPosition, never leaves the old parent's list and throws on null.
			set { parentTransform = value; value.children.Add (this); }
		}

		/// <summary>
		/// A child's position is its localPosition scaled by its parent's, from the parent's position.
		/// </summary>
		public Vector3 position {
			get { return parent == null ? localPosition : parent.position + Scale (localPosition, parent.localScale, false); }
			set { localPosition = parent == null ? value : Scale (value - parent.position, parent.localScale, true); }
		}

		static Vector3 Scale (Vector3 v, Vector3 s, bool inverse) {
			return inverse ? new Vector3 (v.x / s.x, v.y / s.y, v.z / s.z) : new Vector3 (v.x * s.x, v.y * s.y, v.z * s.z);
		}
	}

	public class MonoBehaviour : Component {
		internal bool started;

		public static void print (object message) {
			Debug.Log (message);
		}

		public Coroutine StartCoroutine (IEnumerator routine) {
			Coroutine c = new Coroutine { owner = this, routine = routine };
			Engine.coroutines.Add (c);
			c.Step ();
			return c;
		}

		public void StopCoroutine (Coroutine routine) {
			Engine.coroutines.Remove (routine);
		}

		internal void Call (string methodName, object value = null) {
			MethodInfo m = GetType ().GetMethod (methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m != null) {
				m.Invoke (this, m.GetParameters ().Length == 0 ? null : new[] { value });
			}
		}

		internal override Component Copy (GameObject g) {
			MonoBehaviour b = (MonoBehaviour)base.Copy (g);
			b.started = false;
			return b;
		}
	}

	public class WaitForSeconds {
		internal readonly float seconds;

		public WaitForSeconds (float seconds) {
			this.seconds = seconds;
		}
	}

	public class Coroutine {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal double resumeAt;

		internal void Step () {
			if (!owner || !routine.MoveNext ()) {
				Engine.coroutines.Remove (this);
				return;
			}
			WaitForSeconds wait = routine.Current as WaitForSeconds;
			resumeAt = Engine.time + (wait == null ? Time.deltaTime : wait.seconds);
		}
	}

	public static class Time {
		/// <summary>
		/// Every frame lasts exactly this long in this stub; in Unity deltaTime varies from frame
		/// to frame.
		/// </summary>
		public static float deltaTime = 0.02f;
	}

	/// <summary>
	/// The host's part: the live objects, the clock and one frame of messages.
	/// </summary>
	public static class Engine {
		public static readonly List<GameObject> objects = new List<GameObject> ();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine> ();
		public static double time;

		public static void Frame () {
			SceneManagement.SceneManager.LoadPending ();
			Each ("FixedUpdate");
			Each ("Update");
			time += Time.deltaTime;
			foreach (Coroutine c in coroutines.ToArray ()) {
				if (coroutines.Contains (c) && time >= c.resumeAt - 0.0001) {
					c.Step ();
				}
			}
			foreach (GameObject g in objects.ToArray ()) {
				if (g.destroyAt >= 0 && time >= g.destroyAt - 0.0001) {
					g.destroyed = true;
					objects.Remove (g);
				}
			}
		}

		internal static void Awake (GameObject g) {
			if (g.activeSelf) {
				g.SendMessage ("Awake");
			}
		}

		static void Each (string message) {
			foreach (GameObject g in objects.ToArray ()) {
				foreach (Component c in g.components.ToArray ()) {
					MonoBehaviour b = c as MonoBehaviour;
					if (b == null || !g.activeSelf) {
						continue;
					}
					if (!b.started) {
						b.started = true;
						b.Call ("Start");
					}
					b.Call (message);
				}
			}
		}
	}
}
