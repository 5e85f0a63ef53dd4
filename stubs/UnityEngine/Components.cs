// Stand-in for the Unity engine's built-in components, GUI, input and physics; nothing is drawn to pixels.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Camera : Behaviour {
		/// <summary>
		/// The field of view is fixed at 60 degrees, Unity's default, and there is no fieldOfView
		/// property to change it.
		/// </summary>
		const float FieldOfView = 60f;

		public static Camera main { get { return Engine.Live<Camera>().FirstOrDefault(c => c.enabled && c.gameObject.tag == "MainCamera"); } }

		static float Focal { get { return 1f / (float) Math.Tan(FieldOfView * Math.PI / 360.0); } }
		static float Aspect { get { return Screen.width / (float) Screen.height; } }

		public Vector3 WorldToScreenPoint(Vector3 position) {
			Vector3 v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			return new Vector3((v.x * Focal / Aspect / v.z + 1f) * Screen.width / 2f, (v.y * Focal / v.z + 1f) * Screen.height / 2f, v.z);
		}

		public Ray ScreenPointToRay(Vector3 position) {
			Vector3 d = new Vector3((2f * position.x / Screen.width - 1f) * Aspect / Focal, (2f * position.y / Screen.height - 1f) / Focal, 1f);
			return new Ray(transform.position, transform.rotation * d);
		}

		internal bool Sees(Vector3 position) {
			Vector3 s = WorldToScreenPoint(position);
			return s.z > 0f && s.x >= 0f && s.x <= Screen.width && s.y >= 0f && s.y <= Screen.height;
		}
	}

	public class Renderer : Component {
		public Material[] sharedMaterials = new Material[0];
		Material own;
		internal bool visible;

		public Material sharedMaterial {
			get { return sharedMaterials.Length > 0 ? sharedMaterials[0] : null; }
			set { sharedMaterials = new Material[] { value }; }
		}

		// The renderer's own copy, made on first use.
		public Material material {
			get {
				if (own == null) sharedMaterial = own = new Material(sharedMaterial);
				return own;
			}
			set { sharedMaterial = own = value; }
		}

		internal override Component Copy() {
			Renderer r = (Renderer) base.Copy();
			r.own = null;
			r.visible = false;
			r.sharedMaterials = (Material[]) sharedMaterials.Clone();
			return r;
		}
	}

	public class MeshRenderer : Renderer {
	}

	public class LineRenderer : Renderer {
		public Vector3[] positions = new Vector3[2];

		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
	}

	public class Collider : Behaviour {
	}

	public class BoxCollider : Collider {
		public Vector3 center, size = Vector3.one;
	}

	public static class Physics {
		// Nearest enabled BoxCollider, axis-aligned in world from position and scale, within distance.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) {
			hitInfo = new RaycastHit();
			float best = distance;
			foreach (BoxCollider box in Engine.Live<BoxCollider>()) {
				if (!box.enabled) continue;
				Vector3 scale = box.transform.lossyScale, c = box.transform.position + Vector3.Multiply(box.center, scale), h = Vector3.Multiply(box.size, scale) * 0.5f;
				// The search starts at distance 0, so a ray whose origin lies inside a box hits
				// it; Unity's Raycast ignores colliders that contain the origin.
				float near = 0f, far = best;
				for (int i = 0; i < 3 && near <= far; i++) {
					float o = ray.origin[i], d = ray.direction[i], lo = c[i] - Math.Abs(h[i]), hi = c[i] + Math.Abs(h[i]);
					if (Math.Abs(d) < 1e-9f) {
						if (o < lo || o > hi) near = far + 1f;
						continue;
					}
					float t1 = Math.Min((lo - o) / d, (hi - o) / d), t2 = Math.Max((lo - o) / d, (hi - o) / d);
					near = Math.Max(near, t1);
					far = Math.Min(far, t2);
				}
				if (near <= far) {
					best = near;
					hitInfo.collider = box;
				}
			}
			return hitInfo.collider != null;
		}
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public AudioRolloffMode rolloffMode;
		public float minDistance = 1f, maxDistance = 500f;
		public bool playOnAwake = true;
		public bool isPlaying { get; private set; }

		/// <summary>
		/// Nothing is heard and isPlaying never turns false, unlike Unity, where it does when the
		/// clip ends; playOnAwake is never acted on.
		/// </summary>
		public void Play() { isPlaying = true; }
	}

	public enum AudioRolloffMode { Linear }

	public class Animation : Behaviour, IEnumerable {
		List<AnimationState> states = new List<AnimationState>();

		public AnimationState this[string name] { get { return states.Find(s => s.name == name); } }
		public bool isPlaying { get { return states.Exists(s => s.enabled); } }

		public void Play(string animation) {
			foreach (AnimationState s in states) s.enabled = false;
			AnimationState p = this[animation];
			if (p == null) return;
			p.enabled = true;
			p.time = 0f;
		}

		/// <summary>
		/// Switches at once without blending, where Unity fades between the animations.
		/// </summary>
		public void CrossFade(string animation) { Play(animation); }
		public IEnumerator GetEnumerator() { return states.GetEnumerator(); }

		// Host hook: the clips a model brings, by name and length.
		public AnimationState AddClip(string name, float length) {
			AnimationState s = new AnimationState { name = name, length = length };
			states.Add(s);
			return s;
		}

		internal void Advance(float deltaTime) {
			foreach (AnimationState s in states.Where(s => s.enabled)) {
				s.time += deltaTime * s.speed;
				// wrapMode is ignored, so every state stops at its length; Unity repeats states
				// whose wrap mode loops.
				if (s.time >= s.length) s.enabled = false;
			}
		}

		internal override Component Copy() {
			Animation a = (Animation) base.Copy();
			a.states = states.Select(s => new AnimationState { name = s.name, length = s.length, speed = s.speed, wrapMode = s.wrapMode }).ToList();
			return a;
		}
	}

	public class AnimationState {
		public string name;
		public float length, time, speed = 1f;
		public WrapMode wrapMode;
		public bool enabled;
	}

	public enum WrapMode { Default, Once }

	public class GUIText : Behaviour {
		public string text = "";
		public Material material = new Material((Material) null);
		public TextAnchor anchor;
		public Vector2 pixelOffset;
		public int fontSize;

		// Its text box: fontSize high, half a fontSize wide a character, placed by its anchor.
		internal bool Holds(Vector3 p) {
			float w = text.Length * fontSize / 2f, h = fontSize, x = transform.position.x * Screen.width + pixelOffset.x, y = transform.position.y * Screen.height + pixelOffset.y;
			int a = (int) anchor;
			float left = x - w * (a % 3) / 2f, bottom = y - h * (2 - a / 3) / 2f;
			return p.x >= left && p.x <= left + w && p.y >= bottom && p.y <= bottom + h;
		}
	}

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public class GUILayer : Behaviour {
		public GUIText HitTest(Vector3 screenPosition) { return Engine.Live<GUIText>().FirstOrDefault(t => t.enabled && t.Holds(screenPosition)); }
	}

	public class GUIStyle {
		public string name;

		public static implicit operator GUIStyle(string styleName) { return new GUIStyle { name = styleName }; }
	}

	public enum ScaleMode { ScaleAndCrop }

	// Each draw is recorded in the frame's draw list, in screen pixels from the top left.
	public static class GUI {
		public static GUISkin skin;
		public static Matrix4x4 matrix = Matrix4x4.identity;

		static Rect Draw(string what, Rect position) {
			Rect r = matrix.Apply(position);
			Engine.draws.Add(what + " " + r);
			return r;
		}

		public static void DrawTexture(Rect position, Texture image) { Draw("texture " + (image == null ? "none" : image.name), position); }
		/// <summary>
		/// scaleMode is ignored; Unity uses it to fit the image to the rectangle.
		/// </summary>
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { DrawTexture(position, image); }
		public static void Label(Rect position, string text, GUIStyle style) { Draw("label " + style.name + " " + text, position); }

		public static bool Button(Rect position, string text) {
			Rect r = Draw("button " + text, position);
			return Input.click && r.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y));
		}
	}

	public struct Touch {
		public TouchPhase phase;
		public Vector2 position;
	}

	public enum TouchPhase { Began, Ended }

	public static class Input {
		internal static List<Touch> touches = new List<Touch>();
		internal static bool click;
		public static Vector3 mousePosition;

		public static int touchCount { get { return touches.Count; } }
		public static Touch GetTouch(int index) { return touches[index]; }
		public static bool GetMouseButtonDown(int button) { return click && button == 0; }

		internal static void Clear() {
			touches.Clear();
			click = false;
		}
	}
}
