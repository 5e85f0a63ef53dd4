// Stand-in for the Unity engine's object model, lifecycle and frame loop; Engine holds the host hooks.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		string objectName;
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		static bool Gone(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator ==(Object a, Object b) { return Gone(a) || Gone(b) ? Gone(a) && Gone(b) : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !Gone(o); }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { Engine.destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }

		/// <summary>
		/// Only a GameObject can be cloned; anything else fails the cast, whereas Unity also
		/// instantiates components and other objects.
		/// </summary>
		public static Object Instantiate(Object original) {
			Transform t = ((GameObject) original).transform;
			return Instantiate(original, t.position, t.rotation);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			GameObject g = Engine.Clone((GameObject) original);
			g.name += "(Clone)";
			g.transform.localPosition = position;
			g.transform.localRotation = rotation;
			if (g.activeInHierarchy) Engine.Activate(g, true);
			return g;
		}
	}

	public sealed class GameObject : Object {
		internal List<Component> components = new List<Component>();
		internal bool activeSelf = true, asset;
		public Transform transform;
		public string tag = "Untagged";

		public GameObject(string name) {
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			Engine.objects.Add(this);
		}

		public bool activeInHierarchy {
			get { return activeSelf && !asset && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public Component AddComponent(Type type) {
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true)) {
				if (GetComponent(r.type) == null) AddComponent(r.type);
			}
			Component c = (Component) Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			if (activeInHierarchy) Engine.Wake(c);
			return c;
		}

		public T AddComponent<T>() where T : Component { return (T) AddComponent(typeof(T)); }
		internal Component GetComponent(Type type) { return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c)); }
		public T GetComponent<T>() where T : Component { return (T) GetComponent(typeof(T)); }
		public T[] GetComponents<T>() where T : Component { return components.OfType<T>().Where(c => !c.destroyed).ToArray(); }

		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component {
			List<T> found = new List<T>();
			foreach (GameObject g in Engine.Tree(this)) {
				if (includeInactive || g.activeInHierarchy) found.AddRange(g.GetComponents<T>());
			}
			return found.ToArray();
		}

		public void SetActive(bool value) {
			bool was = activeInHierarchy;
			activeSelf = value;
			if (was != activeInHierarchy) Engine.Activate(this, value);
		}

		/// <summary>
		/// A message no component handles passes silently, unlike Unity, whose default option logs
		/// an error when nothing receives it.
		/// </summary>
		public void SendMessage(string methodName) {
			foreach (Component c in components.ToList()) Engine.Send(c, methodName);
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		internal bool awoken;

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Transform transform { get { return gameObject.transform; } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }

		internal virtual Component Copy() { return (Component) MemberwiseClone(); }
	}

	public class Behaviour : Component {
		bool on = true;

		public bool enabled {
			get { return on; }
			set {
				if (on == value) return;
				on = value;
				if (awoken && gameObject.activeInHierarchy) Engine.Send(this, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;

		/// <summary>
		/// Returns nothing, unlike Unity's StartCoroutine, which returns a Coroutine that another
		/// coroutine can yield to wait for it.
		/// </summary>
		public void StartCoroutine(IEnumerator routine) {
			if (!gameObject.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return;
			}
			Engine.Routine r = new Engine.Routine { owner = this, body = routine };
			Engine.routines.Add(r);
			Engine.Advance(r);
		}

		internal override Component Copy() {
			MonoBehaviour m = (MonoBehaviour) base.Copy();
			m.started = false;
			return m;
		}
	}

	public class Transform : Component, IEnumerable {
		Transform parentTransform;
		List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 p = position, s = lossyScale;
				Quaternion r = rotation;
				Attach(value);
				position = p;
				rotation = r;
				localScale = value == null ? s : Vector3.Divide(s, value.lossyScale);
			}
		}

		internal void Attach(Transform value) {
			if (parentTransform != null) parentTransform.children.Remove(this);
			parentTransform = value;
			if (value != null) value.children.Add(this);
		}

		internal Vector3 lossyScale { get { return parentTransform == null ? localScale : Vector3.Multiply(parentTransform.lossyScale, localScale); } }

		Vector3 ToParent(Vector3 p) { return localRotation * Vector3.Multiply(localScale, p) + localPosition; }
		Vector3 FromParent(Vector3 p) { return Vector3.Divide(Quaternion.Inverse(localRotation) * (p - localPosition), localScale); }
		Vector3 ToWorld(Vector3 p) { p = ToParent(p); return parentTransform == null ? p : parentTransform.ToWorld(p); }
		Vector3 FromWorld(Vector3 p) { return FromParent(parentTransform == null ? p : parentTransform.FromWorld(p)); }

		public Vector3 position {
			get { return parentTransform == null ? localPosition : parentTransform.ToWorld(localPosition); }
			set { localPosition = parentTransform == null ? value : parentTransform.FromWorld(value); }
		}

		public Quaternion rotation {
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }

		public void LookAt(Vector3 worldPosition) {
			Vector3 d = worldPosition - position;
			if (d != Vector3.zero) rotation = Quaternion.LookRotation(d);
		}

		public void LookAt(Transform target) { LookAt(target.position); }
		public void Rotate(Vector3 eulerAngles) { localRotation = localRotation * Quaternion.Euler(eulerAngles); }
		public void Rotate(Vector3 axis, float angle) { localRotation = localRotation * Quaternion.AngleAxis(angle, axis); }
		public int childCount { get { return children.Count; } }
		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

		internal override Component Copy() {
			Transform t = (Transform) base.Copy();
			t.parentTransform = null;
			t.children = new List<Transform>();
			return t;
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute {
		public Type type;
		public RequireComponent(Type requiredComponent) { type = requiredComponent; }
	}

	public class WaitForSeconds {
		public float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class WaitForEndOfFrame {
	}

	// Host hooks: not Unity API. The host builds a scene in code and runs it frame by frame.
	public static class Engine {
		public static List<GameObject> objects = new List<GameObject>();
		public static List<string> draws = new List<string>();
		internal static List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		internal static List<Routine> routines = new List<Routine>();
		static int frame;

		internal class Routine {
			public MonoBehaviour owner;
			public IEnumerator body;
			public object wait;
			public float until;
			public int frame;
		}

		// Empties the scene and resets time, input, GUI, screen and platform.
		public static void Reset() {
			objects.Clear();
			draws.Clear();
			destroys.Clear();
			routines.Clear();
			frame = 0;
			Time.time = Time.deltaTime = 0f;
			Input.Clear();
			GUI.skin = null;
			Screen.width = 800;
			Screen.height = 480;
			Application.platform = Application.machine;
		}

		// A GameObject that is an asset (a prefab): not in the scene, nothing on it runs.
		public static GameObject Prefab(string name) {
			GameObject g = new GameObject(name);
			g.asset = true;
			objects.Remove(g);
			return g;
		}

		// A mouse click at a screen point (pixels from the bottom left), for the next frame.
		public static void Click(float x, float y) {
			Input.click = true;
			Input.mousePosition = new Vector3(x, y, 0f);
		}

		public static void Touch(Vector2 position, TouchPhase phase) {
			Input.touches.Add(new Touch { position = position, phase = phase });
		}

		// Runs one frame in Unity's order.
		public static void Step(float deltaTime) {
			// No FixedUpdate or LateUpdate is ever sent, unlike Unity's frame.
			frame++;
			// deltaTime is taken as given, with no cap; Unity limits it by Time.maximumDeltaTime.
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			foreach (MonoBehaviour b in Live<MonoBehaviour>()) {
				if (!b.started && Runs(b)) { b.started = true; Send(b, "Start"); }
			}
			foreach (MonoBehaviour b in Live<MonoBehaviour>()) {
				if (b.started && Runs(b)) Send(b, "Update");
			}
			foreach (Animation a in Live<Animation>()) a.Advance(deltaTime);
			Resume(false);
			Visibility();
			draws.Clear();
			// OnGUI is sent once per frame here; Unity sends it at least twice, for layout and
			// repaint, plus once per input event.
			foreach (MonoBehaviour b in Live<MonoBehaviour>()) {
				if (b.started && Runs(b)) { GUI.matrix = Matrix4x4.identity; Send(b, "OnGUI"); }
			}
			Resume(true);
			foreach (KeyValuePair<Object, float> d in destroys.Where(d => d.Value <= Time.time).ToList()) {
				destroys.Remove(d);
				Kill(d.Key);
			}
			Input.Clear();
		}

		internal static List<T> Live<T>() where T : Component {
			return objects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<T>()).ToList();
		}

		static bool Runs(Behaviour b) { return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy; }

		internal static IEnumerable<GameObject> Tree(GameObject g) {
			yield return g;
			foreach (Transform t in g.transform) {
				foreach (GameObject c in Tree(t.gameObject)) yield return c;
			}
		}

		internal static void Send(Component c, string message) {
			if (!(c is MonoBehaviour)) return;
			for (Type t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType) {
				MethodInfo m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (m == null) continue;
				try {
					// A Start or other message method that returns IEnumerator is invoked but its
					// body is never stepped, whereas Unity runs such a Start as a coroutine.
					m.Invoke(c, null);
				} catch (TargetInvocationException e) {
					Debug.LogError(e.InnerException);
				}
				return;
			}
		}

		internal static void Wake(Component c) {
			if (!c.awoken) { c.awoken = true; Send(c, "Awake"); }
			Behaviour b = c as Behaviour;
			if (b == null || b.enabled) Send(c, "OnEnable");
		}

		internal static void Activate(GameObject g, bool on) {
			foreach (Component c in g.components.ToList()) {
				if (on) {
					Wake(c);
				} else {
					if (c is Behaviour && ((Behaviour) c).enabled) Send(c, "OnDisable");
					routines.RemoveAll(r => ReferenceEquals(r.owner, c));
				}
			}
			foreach (Transform t in g.transform) {
				if (t.gameObject.activeSelf) Activate(t.gameObject, on);
			}
		}

		internal static void Advance(Routine r) {
			try {
				if (!r.body.MoveNext()) { routines.Remove(r); return; }
			} catch (Exception e) {
				Debug.LogError(e);
				routines.Remove(r);
				return;
			}
			r.wait = r.body.Current;
			r.frame = frame;
			if (r.wait is WaitForSeconds) r.until = Time.time + ((WaitForSeconds) r.wait).seconds;
		}

		static void Resume(bool endOfFrame) {
			foreach (Routine r in routines.ToList()) {
				if (!routines.Contains(r)) continue;
				if (endOfFrame != r.wait is WaitForEndOfFrame || r.frame == frame && !endOfFrame) continue;
				if (r.wait is WaitForSeconds && Time.time < r.until || r.wait is WWW && !((WWW) r.wait).isDone) continue;
				Advance(r);
			}
		}

		static void Visibility() {
			List<Camera> cameras = Live<Camera>().Where(c => c.enabled).ToList();
			foreach (Renderer r in Live<Renderer>()) {
				// Seen only if its transform position is on screen; Unity tests the renderer's
				// bounds against each camera's view.
				bool seen = cameras.Any(c => c.Sees(r.transform.position));
				if (seen == r.visible) continue;
				r.visible = seen;
				foreach (Component c in r.gameObject.components.ToList()) Send(c, seen ? "OnBecameVisible" : "OnBecameInvisible");
			}
		}

		internal static GameObject Clone(GameObject original) {
			GameObject g = new GameObject(original.name);
			g.tag = original.tag;
			g.activeSelf = original.activeSelf;
			g.components.Clear();
			foreach (Component c in original.components) {
				Component copy = c.Copy();
				copy.gameObject = g;
				copy.awoken = false;
				g.components.Add(copy);
			}
			g.transform = g.GetComponent<Transform>();
			foreach (Transform t in original.transform) Clone(t.gameObject).transform.Attach(g.transform);
			return g;
		}

		static void Kill(Object o) {
			if (ReferenceEquals(o, null) || o.destroyed) return;
			GameObject g = o as GameObject;
			List<Component> dying = ReferenceEquals(g, null) ? new List<Component> { o as Component } : Tree(g).SelectMany(x => x.components).ToList();
			foreach (Component c in dying.Where(c => !ReferenceEquals(c, null))) {
				if (c is Behaviour && ((Behaviour) c).enabled && c.gameObject.activeInHierarchy) Send(c, "OnDisable");
				if (c.awoken) Send(c, "OnDestroy");
			}
			foreach (Component c in dying.Where(c => !ReferenceEquals(c, null))) {
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				routines.RemoveAll(r => ReferenceEquals(r.owner, c));
			}
			if (!ReferenceEquals(g, null)) {
				foreach (GameObject x in Tree(g).ToList()) { x.destroyed = true; objects.Remove(x); }
				g.transform.Attach(null);
			}
			o.destroyed = true;
		}
	}
}
