// A plain stand-in for the UnityEngine members that the game's scripts in src/ call, so that they
// build and run without the engine. It is not Unity: no physics, rendering, sound or scene loading.
// What the engine would measure or take in (wheel rpm, velocity, input, time, taps, the screen) is
// set by the host, the start in example/ or the tests.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

	public struct Vector3 {
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static readonly Vector3 zero = new Vector3(0f, 0f, 0f);
		public float magnitude { get { return (float)Math.Sqrt(Dot(this, this)); } }
		public static float Dot (Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
	}

	// Keeps the Euler angles it was made from.
	public struct Quaternion {
		public Vector3 eulerAngles;
		public static readonly Quaternion identity = new Quaternion();
		public static Quaternion Euler (float x, float y, float z) { return new Quaternion { eulerAngles = new Vector3(x, y, z) }; }
	}

	// Keeps the translation and scale, which is what GUI needs; rotation is left out.
	public struct Matrix4x4 {
		public Vector3 position, scale;
		public static Matrix4x4 TRS (Vector3 pos, Quaternion q, Vector3 s) { return new Matrix4x4 { position = pos, scale = s }; }
	}

	public struct Rect {
		public float x, y, width, height;
		public Rect (float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public struct WheelHit { public Vector3 point; }
	public struct JointSpring { public float spring, damper; }
	public struct WheelFrictionCurve { public float extremumSlip, extremumValue, asymptoteSlip, asymptoteValue, stiffness; }

	public static class Mathf {
		public const float PI = (float)Math.PI;
		public static float Abs (float f) { return Math.Abs(f); }
		public static float Clamp (float value, float min, float max) { return Math.Clamp(value, min, max); }
		public static float Repeat (float t, float length) { return t - (float)Math.Floor(t / length) * length; }
	}

	public static class Time {
		public static float time, timeSinceLevelLoad, fixedDeltaTime = 0.02f;
	}

	public static class Debug {
		public static void Log (object message) { Console.WriteLine(message); }
	}

	public static class Screen {
		public static int width, height;
	}

	// No input device: the host sets the axes and the Jump button.
	public static class Input {
		public static float horizontal, vertical;
		public static bool jump;
		public static float GetAxis (string name) { return name == "Horizontal" ? horizontal : name == "Vertical" ? vertical : 0f; }
		public static bool GetButton (string name) { return name == "Jump" && jump; }
	}

	// No scenes: a load records which level was asked for, and loads counts the loads.
	public static class Application {
		static List<string> levels = new List<string>();
		public static int loadedLevel, loads;
		public static string loadedLevelName;
		public static void LoadLevel (string name) {
			if (!levels.Contains(name))
				levels.Add(name);
			LoadLevel(levels.IndexOf(name));
		}
		public static void LoadLevel (int index) {
			loadedLevel = index;
			loadedLevelName = levels[index];
			loads++;
		}
	}

	// Kept in memory.
	public static class PlayerPrefs {
		static Dictionary<string, int> ints = new Dictionary<string, int>();
		public static void SetInt (string key, int value) { ints[key] = value; }
		public static int GetInt (string key) { int value; return ints.TryGetValue(key, out value) ? value : 0; }
		public static void Save () { }
		public static void DeleteAll () { ints.Clear(); }
	}

	public class Texture2D { }
	public class GUIStyleState { public Texture2D background; }
	public class GUIStyle { public GUIStyleState normal = new GUIStyleState(); }

	public static class GUI {
		public static Matrix4x4 matrix;
		// A touch in screen pixels that the host gives for the next OnGUI.
		public static Vector3? tap;
		// True, once, when the tap falls inside the rect mapped through matrix.
		public static bool Button (Rect r, string text, GUIStyle style) {
			if (tap == null)
				return false;
			float x = (tap.Value.x - matrix.position.x) / matrix.scale.x, y = (tap.Value.y - matrix.position.y) / matrix.scale.y;
			bool inside = x >= r.x && x < r.x + r.width && y >= r.y && y < r.y + r.height;
			if (inside)
				tap = null;
			return inside;
		}
	}

	public class GameObject {
		public string name;
		public bool active = true;
		public Transform transform;
		List<Component> components = new List<Component>();
		public GameObject (string name) {
			this.name = name;
			transform = (Transform)AddComponent(typeof(Transform));
		}
		public Component AddComponent (Type type) {
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			return c;
		}
		public Component GetComponent (Type type) {
			return components.Find(type.IsInstanceOfType);
		}
		// Calls the named method, private ones too, on each component, as the engine calls Start,
		// Update and the others.
		public void SendMessage (string methodName, object value = null) {
			foreach (Component c in components.ToArray()) {
				MethodInfo m = c.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (m != null)
					m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { value }, null);
			}
		}
	}

	public class Component {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public Rigidbody rigidbody { get { return (Rigidbody)GetComponent(typeof(Rigidbody)); } }
		public Component GetComponent (Type type) { return gameObject.GetComponent(type); }
	}

	public class MonoBehaviour : Component { }

	// No rotation or scale: position is the parent's position plus localPosition, and up is the world's.
	public class Transform : Component {
		Transform parentTransform;
		List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation;
		public Vector3 up { get { return new Vector3(0f, 1f, 0f); } }
		public Vector3 position {
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}
		// The world position stays when the parent is set.
		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 world = position;
				if (parentTransform != null)
					parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null)
					value.children.Add(this);
				position = world;
			}
		}
		public int childCount { get { return children.Count; } }
		public Transform GetChild (int index) { return children[index]; }
	}

	public class Rigidbody : Component {
		public Vector3 centerOfMass, velocity;
	}

	public class AudioSource : Component {
		public float pitch = 1f;
		public bool isPlaying { get; private set; }
		public void Play () { isPlaying = true; }
		public void Stop () { isPlaying = false; }
	}

	// No physics runs: rpm is what the host's physics reports. The ground is the plane y = 0.
	public class WheelCollider : Component {
		public float motorTorque, brakeTorque, steerAngle, suspensionDistance, radius, mass, rpm;
		public JointSpring suspensionSpring;
		public WheelFrictionCurve forwardFriction, sidewaysFriction;
		// A hit straight below when the centre is no higher than radius + suspensionDistance.
		public bool GetGroundHit (out WheelHit hit) {
			Vector3 centre = transform.position;
			hit = new WheelHit { point = new Vector3(centre.x, 0f, centre.z) };
			return centre.y <= radius + suspensionDistance;
		}
	}

	public class Collision {
		public GameObject gameObject;
	}
}
