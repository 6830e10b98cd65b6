// A stand-in for the Unity engine: only the members that src/ and the start call, and a frame loop
// (Engine.Frame) that runs the scripts as the engine would. It is not Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;
		public Vector3 (float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 left => new Vector3 (-1, 0);
		public static Vector3 right => new Vector3 (1, 0);
		public static Vector3 up => new Vector3 (0, 1);
		public static Vector3 operator * (Vector3 a, float f) => new Vector3 (a.x * f, a.y * f, a.z * f);
		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a, Vector3 b) => a + b * -1;
		public static Vector3 Lerp (Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp (t, 0, 1);
		public static implicit operator Vector3 (Vector2 v) => new Vector3 (v.x, v.y);
	}

	public struct Vector2
	{
		public float x, y;
		public static Vector2 up => new Vector2 { y = 1 };
		public static Vector2 operator * (Vector2 a, float f) => new Vector2 { x = a.x * f, y = a.y * f };
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion (float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity => new Quaternion (0, 0, 0, 1);
		// Turns about z, then x, then y, as the engine does.
		public static Quaternion Euler (float x, float y, float z) => Axis (0, y, 0) * Axis (x, 0, 0) * Axis (0, 0, z);
		static Quaternion Axis (float x, float y, float z)
		{
			float a = (x + y + z) * MathF.PI / 360, s = MathF.Sin (a);
			return new Quaternion (x != 0 ? s : 0, y != 0 ? s : 0, z != 0 ? s : 0, MathF.Cos (a));
		}
		public static Quaternion operator * (Quaternion a, Quaternion b) => new Quaternion (
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y, a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
			a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w, a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		public static Vector3 operator * (Quaternion q, Vector3 v)
		{
			var r = q * new Quaternion (v.x, v.y, v.z, 0) * new Quaternion (-q.x, -q.y, -q.z, q.w);
			return new Vector3 (r.x, r.y, r.z);
		}
	}

	public struct Color
	{
		/// <summary>
		/// There is no alpha channel here; Unity's Color also has one.
		/// </summary>
		public float r, g, b;
		public Color (float r, float g, float b) { this.r = r; this.g = g; this.b = b; }
		public static Color red => new Color (1, 0, 0);
		public static Color black => new Color (0, 0, 0);
		public static Color blue => new Color (0, 0, 1);
		public static Color Lerp (Color a, Color c, float t) => new Color (a.r + (c.r - a.r) * t, a.g + (c.g - a.g) * t, a.b + (c.b - a.b) * t);
		public override string ToString () => $"({r:0.00}, {g:0.00}, {b:0.00})";
	}

	public struct Bounds { public Vector3 extents; }
	// The camera is orthographic and looks along +z, so each ray goes straight into the screen.
	public struct Ray { public Vector3 origin; }
	public struct RaycastHit { public Collider collider; }

	public static class Mathf
	{
		public static float Clamp (float v, float min, float max) => Math.Clamp (v, min, max);
		public static float PingPong (float t, float length) => length - Math.Abs (t % (2 * length) - length);
	}

	public static class Random
	{
		static readonly System.Random r = new System.Random ();
		public static float Range (float min, float max) => min + (float) r.NextDouble () * (max - min);
		public static int Range (int min, int max) => r.Next (min, max);
	}

	public static class Screen { public static int width = 800, height = 600; }
	public static class Time { public static float deltaTime, time, timeScale = 1; }
	public static class Debug { public static void Log (object message) => Console.WriteLine (message); }
	public static class Application
	{
		public static bool hasQuit;
		// The engine writes PlayerPrefs when the program quits.
		public static void Quit () { PlayerPrefs.Save (); hasQuit = true; }
	}

	public static class Input
	{
		public static Vector3 mousePosition;
		public static bool[] buttonDown = new bool[2];
		public static bool GetMouseButtonDown (int button) => buttonDown[button];
	}

	public static class PlayerPrefs
	{
		const string path = "playerprefs.txt";
		static Dictionary<string, int> values;
		static Dictionary<string, int> Values => values ??= File.Exists (path) ? File.ReadAllLines (path)
			.Select (l => l.Split ('=')).ToDictionary (p => p[0], p => int.Parse (p[1])) : new Dictionary<string, int> ();
		public static int GetInt (string key) => Values.GetValueOrDefault (key);
		public static void SetInt (string key, int value) => Values[key] = value;
		public static void Save () => File.WriteAllLines (path, Values.Select (p => p.Key + "=" + p.Value));
	}

	public class Object
	{
		public string name;
		/// <summary>
		/// Only null tests false here; Unity also makes a destroyed object test false, while a
		/// destroyed stub object stays true.
		/// </summary>
		public static implicit operator bool (Object o) => o != null;
		/// <summary>
		/// Only a GameObject can be destroyed here; Unity's Destroy takes any Object, components
		/// included.
		/// </summary>
		public static void Destroy (GameObject obj, float t = 0) => Engine.destroys.Add ((obj, Time.time + t));
		public static GameObject Instantiate (GameObject original, Vector3 position, Quaternion rotation)
		{
			var copy = new GameObject (original.name) { tag = original.tag, active = original.active };
			// Components are shallow copies, so fields that point at the original's objects keep
			// pointing there; Unity redirects such references inside the copy to the copy.
			copy.components = original.components.Select (c => c.Copy ()).ToList ();
			copy.components.ForEach (c => c.gameObject = copy);
			copy.transform = copy.GetComponent<Transform> ();
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			Engine.Send (copy, "Awake");
			return copy;
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public bool active = true;
		public Transform transform;
		public List<Component> components = new ();
		public GameObject gameObject => this;
		public GameObject (string name)
		{
			this.name = name;
			AddComponent (transform = new Transform ());
			Engine.objects.Add (this);
		}
		public T AddComponent<T> (T c) where T : Component { c.gameObject = this; components.Add (c); return c; }
		public T GetComponent<T> () => components.OfType<T> ().FirstOrDefault ();
		public void SetActive (bool value) => active = value;
		/// <summary>
		/// An unknown tag just finds nothing here, unlike Unity, which throws for a tag that is not
		/// defined.
		/// </summary>
		public static GameObject FindGameObjectWithTag (string tag) => Engine.objects.FirstOrDefault (o => o.active && o.tag == tag);
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public T GetComponent<T> () => gameObject.GetComponent<T> ();
		internal Component Copy () => (Component) MemberwiseClone ();
	}

	public class Transform : Component
	{
		public Vector3 position;
		Quaternion turn = Quaternion.identity;
		public Quaternion rotation
		{
			get => turn;
			set {
				float n = MathF.Sqrt (value.x * value.x + value.y * value.y + value.z * value.z + value.w * value.w);
				turn = new Quaternion (value.x / n, value.y / n, value.z / n, value.w / n);
			}
		}
		public void Translate (Vector3 v) => position += rotation * v;
		public void LookAt (Vector3 point)
		{
			Vector3 d = point - position;
			rotation = Quaternion.Euler (-MathF.Atan2 (d.y, MathF.Sqrt (d.x * d.x + d.z * d.z)) * 180 / MathF.PI, MathF.Atan2 (d.x, d.z) * 180 / MathF.PI, 0);
		}
	}

	public class MonoBehaviour : Component
	{
		internal bool started;
		public void StartCoroutine (IEnumerator routine) => Engine.Resume (this, routine);
	}

	public class WaitForSeconds
	{
		public float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public class Renderer : Component
	{
		public Vector3 size;
		public Bounds bounds => new Bounds { extents = size * 0.5f };
	}

	public class Collider : Component
	{
		public bool isTrigger;
		internal Vector3 extents => GetComponent<Renderer> ().bounds.extents;
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public void AddForce (Vector3 force) => velocity += force * Engine.step;
	}

	public class Rigidbody2D : Rigidbody { }

	public class AudioClip : Object
	{
		public AudioClip (string name) { this.name = name; }
	}

	public class AudioSource : Component
	{
		public AudioClip clip;
		public void Play () => Engine.played.Add (clip.name);
		/// <summary>
		/// Stop does nothing in this stub; Unity stops the clip.
		/// </summary>
		public void Stop () { }
	}

	public class Camera : Component
	{
		public Color backgroundColor;
		/// <summary>
		/// With no active MainCamera object this throws, while Unity's Camera.main gives null.
		/// </summary>
		public static Camera main => GameObject.FindGameObjectWithTag ("MainCamera").GetComponent<Camera> ();
		// Orthographic, five world units from the centre to the top of the screen.
		static float unit => 10f / Screen.height;
		public Vector3 ScreenToWorldPoint (Vector3 p) => transform.position + new Vector3 ((p.x - Screen.width / 2f) * unit, (p.y - Screen.height / 2f) * unit, p.z);
		public Vector3 WorldToScreenPoint (Vector3 p) => new Vector3 ((p.x - transform.position.x) / unit + Screen.width / 2f, (p.y - transform.position.y) / unit + Screen.height / 2f);
		public Ray ScreenPointToRay (Vector3 p) => new Ray { origin = ScreenToWorldPoint (new Vector3 (p.x, p.y)) };
	}

	public static class Physics
	{
		public static bool Raycast (Ray ray, out RaycastHit hit, float maxDistance)
		{
			hit = default;
			foreach (var c in Engine.Active<Collider> ()) {
				Vector3 d = c.transform.position - ray.origin;
				float near = d.z - c.extents.z;
				if (Math.Abs (d.x) <= c.extents.x && Math.Abs (d.y) <= c.extents.y && near >= 0 && near <= maxDistance) {
					hit.collider = c;
					maxDistance = near;
				}
			}
			return hit.collider != null;
		}

		static readonly HashSet<(Collider, Collider)> touching = new ();
		static bool Overlap (Collider a, Collider b) => Math.Abs (a.transform.position.x - b.transform.position.x) < a.extents.x + b.extents.x
			&& Math.Abs (a.transform.position.y - b.transform.position.y) < a.extents.y + b.extents.y;

		// Gravity, resting on a solid collider that has no body, and trigger enters.
		internal static void Step (float dt)
		{
			var colliders = Engine.Active<Collider> ();
			foreach (var body in Engine.Active<Rigidbody> ()) {
				body.velocity.y -= 9.81f * dt;
				body.transform.position += body.velocity * dt;
				var c = body.GetComponent<Collider> ();
				foreach (var ground in colliders)
					if (c && !c.isTrigger && !ground.isTrigger && !ground.GetComponent<Rigidbody> () && body.velocity.y <= 0 && Overlap (c, ground)) {
						body.transform.position.y = ground.transform.position.y + ground.extents.y + c.extents.y;
						body.velocity.y = 0;
					}
			}
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++) {
					Collider a = colliders[i], b = colliders[j];
					if (!(a.isTrigger || b.isTrigger) || !(a.GetComponent<Rigidbody> () || b.GetComponent<Rigidbody> ()) || !Overlap (a, b))
						touching.Remove ((a, b));
					else if (touching.Add ((a, b))) {
						Engine.Send (a.gameObject, "OnTriggerEnter", b);
						Engine.Send (b.gameObject, "OnTriggerEnter", a);
					}
				}
		}
	}

	// The engine's side: the loaded scene's objects and one frame of fixed length.
	public static class Engine
	{
		public const float step = 0.02f;
		public static string scene, pending;
		public static Dictionary<string, Action> builders = new ();
		public static List<GameObject> objects = new ();
		public static List<string> played = new ();
		internal static List<(GameObject obj, float due)> destroys = new ();
		static List<(MonoBehaviour owner, IEnumerator routine, float due)> waits = new ();

		public static List<T> Active<T> () => objects.Where (o => o.active).SelectMany (o => o.components.OfType<T> ()).ToList ();

		static void Call (MonoBehaviour m, string message, object[] args) =>
			m.GetType ().GetMethod (message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke (m, args);

		internal static void Send (GameObject obj, string message, params object[] args) =>
			obj.components.OfType<MonoBehaviour> ().ToList ().ForEach (m => Call (m, message, args));

		static void SendAll (string message) => Active<MonoBehaviour> ().ForEach (m => Call (m, message, null));

		internal static void Resume (MonoBehaviour owner, IEnumerator routine)
		{
			// Every yield must be a WaitForSeconds: yielding null, which Unity treats as waiting
			// one frame, throws here.
			if (routine.MoveNext ())
				waits.Add ((owner, routine, Time.time + ((WaitForSeconds) routine.Current).seconds));
		}

		public static void Frame ()
		{
			// Each frame is exactly Engine.step long and runs FixedUpdate once; Unity's frame time
			// varies and it may run FixedUpdate several times or not at all.
			Time.deltaTime = step * Time.timeScale;
			Time.time += Time.deltaTime;
			foreach (var m in Active<MonoBehaviour> ().Where (m => !m.started)) {
				m.started = true;
				Call (m, "Start", null);
			}
			if (Time.timeScale > 0) {
				SendAll ("FixedUpdate");
				Physics.Step (Time.deltaTime);
			}
			SendAll ("Update");
			foreach (var w in waits.Where (w => w.due <= Time.time + 0.001f).ToList ()) {
				waits.Remove (w);
				if (objects.Contains (w.owner.gameObject))
					Resume (w.owner, w.routine);
			}
			foreach (var d in destroys.Where (d => d.due <= Time.time + 0.001f).ToList ()) {
				destroys.Remove (d);
				objects.Remove (d.obj);
			}
			Array.Clear (Input.buttonDown);
			if (pending != null) {
				scene = pending;
				pending = null;
				objects.Clear ();
				waits.Clear ();
				destroys.Clear ();
				builders[scene] ();
				SendAll ("Awake");
			}
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Component { public string text = ""; }
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene (string name) => Engine.pending = name;
	}
}
