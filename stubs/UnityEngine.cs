// Stands in for Unity: the members the scripts call, and in Engine the loop that runs them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public record struct Vector2 (float x, float y) {
		public float magnitude => (float)Math.Sqrt (x*x + y*y);
		public static float Distance (Vector2 a, Vector2 b) => new Vector2 (a.x-b.x, a.y-b.y).magnitude;
		public static Vector2 operator * (Vector2 a, float f) => new Vector2 (a.x*f, a.y*f);
		public static implicit operator Vector3 (Vector2 v) => new Vector3 (v.x, v.y);
		public static implicit operator Vector2 (Vector3 v) => new Vector2 (v.x, v.y);
	}

	public record struct Vector3 (float x, float y, float z = 0) {
		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x+b.x, a.y+b.y, a.z+b.z);
		public static Vector3 operator * (Vector3 a, float f) => new Vector3 (a.x*f, a.y*f, a.z*f);
		public static float Distance (Vector3 a, Vector3 b) => new Vector2 (Vector2.Distance (a, b), a.z-b.z).magnitude;
		public override string ToString () => $"({x:0.00}, {y:0.00}, {z:0.00})";
	}

	public record struct Vector4 (float x, float y, float z, float w);

	/// <summary>
	/// Euler ignores its angles and gives identity here, unlike Unity, which builds the rotation.
	/// </summary>
	public struct Quaternion { public static Quaternion identity; public static Quaternion Euler (float x, float y, float z) => identity; }

	public static class Mathf { public static float Floor (float f) => (float)Math.Floor (f); }
	public static class Random { public static float value => (float)System.Random.Shared.NextDouble (); }
	public static class Screen { public static int width = 1080, height = 1920; }
	public static class Time { public static float deltaTime = 0.02f, time; }
	/// <summary>
	/// Gravity starts at zero here; in Unity it defaults to (0, -9.81, 0).
	/// </summary>
	public static class Physics { public static Vector3 gravity; }
	public static class Application { public static void Quit () => Engine.quit = true; }
	public struct Touch { public Vector2 position; }
	public enum KeyCode { Escape }
	public static class Input {
		public static Touch[] touches = {};
		public static KeyCode? keyDown;
		public static int touchCount => touches.Length;
		public static Touch GetTouch (int i) => touches[i];
		public static bool GetKeyDown (KeyCode key) => keyDown == key;
	}

	public class Object {
		public string name;
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
			GameObject o = (GameObject)original, copy = new (o.name + "(Clone)") { tag = o.tag };
			foreach (Component c in o.components) {
				Component n = (Component)Activator.CreateInstance (c.GetType ());
				foreach (FieldInfo f in c.GetType ().GetFields ()) f.SetValue (n, f.GetValue (c));
				n.gameObject = copy;
				copy.components.Add (n);
			}
			copy.transform.position = position;
			Engine.objects.Add (copy);
			return copy;
		}
		/// <summary>
		/// Removal is immediate here, whereas Unity destroys the object only after the current
		/// frame's update loop.
		/// </summary>
		public static void Destroy (Object obj) => Engine.objects.Remove ((GameObject)obj);
		public static void DestroyObject (Object obj) => Destroy (obj);
	}

	public class GameObject : Object {
		public string tag;
		public bool activeSelf = true;
		internal List<Component> components = new ();
		public GameObject (string name) { this.name = name; }
		public Transform transform => GetComponent<Transform> () ?? AddComponent<Transform> ();
		public bool CompareTag (string t) => tag == t;
		public void SetActive (bool value) => activeSelf = value;
		public T GetComponent<T> () => components.OfType<T> ().FirstOrDefault ();
		public T AddComponent<T> () where T : Component, new () {
			T c = new T { gameObject = this };
			components.Add (c);
			return c;
		}
		public void SendMessage (string methodName, object value = null) => components.OfType<MonoBehaviour> ().ToList ().ForEach (b => b.Call (methodName, value));
		public static GameObject[] FindGameObjectsWithTag (string t) => Engine.objects.Where (o => o.activeSelf && o.tag == t).ToArray ();
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public T GetComponent<T> () => gameObject.GetComponent<T> ();
	}

	public class MonoBehaviour : Component {
		internal bool started;
		public static void print (object message) => Console.WriteLine (message);
		internal void Call (string methodName, object value) {
			MethodInfo m = GetType ().GetMethod (methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			m?.Invoke (this, m.GetParameters ().Length > 0 ? new[] { value } : null);
		}
	}

	public class Transform : Component {
		public Vector3 position, localScale = new Vector3 (1, 1, 1);
		public Transform parent;
		public Vector3 localPosition { get => position; set => position = value; }
	}
	public class RectTransform : Component { public Vector2 sizeDelta; }

	public class Body : Component {
		public Vector3 velocity;
		public float drag;
		public Vector3 position => transform.position;
		public void AddForce (Vector3 force) => velocity += force * Time.deltaTime;
	}
	public class Rigidbody : Body {}
	public class Rigidbody2D : Body { public new Vector2 position => transform.position; }
	public class Collider : Component {}
	public class Collider2D : Component {}
	public class SpriteRenderer : Component {
		public Vector4 color = new Vector4 (1, 1, 1, 1);
		internal bool seen;
	}
	public class ParticleSystem : Component {
		public float duration = 1;
		float made = Time.time;
		public bool IsAlive () => Time.time < made + duration;
	}

	public static class Engine {
		public static List<GameObject> objects = new ();
		public static bool quit;
		static HashSet<(Component, Component)> touching = new ();

		public static void Load () { objects.Clear (); Time.time = 0; quit = false; }

		public static void Frame () {
			Each ("Start");
			Each ("FixedUpdate");
			foreach (Body b in Live<Body> ()) {
				b.velocity *= 1 - b.drag * Time.deltaTime;
				b.transform.position += b.velocity * Time.deltaTime;
			}
			Trigger<Collider2D> ("OnTriggerEnter2D");
			Trigger<Collider> ("OnTriggerEnter");
			Each ("Update");
			foreach (SpriteRenderer r in Live<SpriteRenderer> ()) {
				Transform t = r.transform;
				// Visibility here is a fixed box reaching 5 units above and below the origin and 5
				// * width / height to each side, not a camera's view as in Unity.
				bool on = Math.Abs (t.position.x) - t.localScale.x/2 < 5f*Screen.width/Screen.height && Math.Abs (t.position.y) - t.localScale.x/2 < 5;
				if (r.seen && !on) r.gameObject.SendMessage ("OnBecameInvisible");
				r.seen = on;
			}
			Input.keyDown = null;
			Time.time += Time.deltaTime;
		}

		static List<T> Live<T> () => objects.Where (o => o.activeSelf).SelectMany (o => o.components.OfType<T> ()).ToList ();

		static void Each (string message) {
			foreach (MonoBehaviour b in Live<MonoBehaviour> ()) {
				if (objects.Contains (b.gameObject) && b.gameObject.activeSelf && b.started == (message != "Start")) {
					b.started = true;
					b.Call (message, null);
				}
			}
		}

		static void Trigger<T> (string message) where T : Component {
			List<T> all = Live<T> ();
			foreach (T a in all) foreach (T b in all) {
				// Triggers here fire when the centres are closer than the mean x scale, whatever
				// the collider's shape, unlike Unity's collider geometry. Both objects of a pair
				// are told on entry, and each is told again only after they part and meet once
				// more.
				bool on = a != b && Vector2.Distance (a.transform.position, b.transform.position) < (a.transform.localScale.x + b.transform.localScale.x) / 2;
				if (!on) touching.Remove ((a, b));
				else if (touching.Add ((a, b))) a.gameObject.SendMessage (message, b);
			}
		}
	}
}

namespace UnityEngine.UI {
	public class Text : Component {
		public string text;
		public int fontSize;
		public bool IsActive () => gameObject.activeSelf;
	}
}
