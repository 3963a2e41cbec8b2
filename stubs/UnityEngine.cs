// Stand-in for the Unity engine (namespace UnityEngine): a plain frame loop that a host drives, with the
// objects, components, coroutines, scene loading and preferences that these scripts call. It is not the
// engine: nothing is rendered, physics is one ray against sphere colliders and navigation walks straight.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objectName;
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static T FindObjectOfType<T> () where T : Object
		{
			foreach (GameObject go in GameObject.Active ())
				foreach (Component c in go.components)
					if (c is T)
						return (T)(object)c;
			return null;
		}

		public static void DontDestroyOnLoad (Object target)
		{
			Component c = target as Component;
			(c != null ? c.gameObject : (GameObject)target).kept = true;
		}

		// As in Unity, a destroyed object compares equal to null.
		static bool IsNull (Object o) { return (object)o == null || o.destroyed; }
		public static bool operator == (Object a, Object b) { return IsNull (a) || IsNull (b) ? IsNull (a) && IsNull (b) : ReferenceEquals (a, b); }
		public static bool operator != (Object a, Object b) { return !(a == b); }
		/// <summary>
		/// Gives the bare name; Unity's ToString adds the type in parentheses.
		/// </summary>
		public override string ToString () { return name; }
	}

	public class GameObject : Object
	{
		internal static List<GameObject> all = new List<GameObject> ();
		internal List<Component> components = new List<Component> ();
		internal bool kept;
		bool active = true;
		public string tag = "Untagged";
		public Transform transform;

		public GameObject (string name)
		{
			this.name = name;
			all.Add (this);
			transform = AddComponent<Transform> ();
		}

		public bool activeSelf { get { return active; } }
		public GameObject gameObject { get { return this; } }
		public Collider collider { get { return GetComponent<Collider> (); } }

		internal static List<GameObject> Active () { return all.Where (g => g.active).ToList (); }

		public T AddComponent<T> () where T : Component { return (T)AddComponent (typeof (T)); }

		public Component AddComponent (Type componentType)
		{
			Component c = (Component)Activator.CreateInstance (componentType);
			c.gameObject = this;
			components.Add (c);
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null && active && !UnityHost.loading)
				b.Wake ();
			return c;
		}

		public T GetComponent<T> () where T : Component { return components.OfType<T> ().FirstOrDefault (); }
		public T[] GetComponents<T> () where T : Component { return components.OfType<T> ().ToArray (); }

		/// <summary>
		/// Only this object changes: objects parented under its transform stay active and keep
		/// running, unlike Unity, where deactivating a parent also deactivates its children.
		/// </summary>
		public void SetActive (bool value)
		{
			if (active == value || destroyed)
				return;
			active = value;
			if (UnityHost.loading)
				return;
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour> ().ToList ()) {
				if (value)
					b.Wake ();
				else
					b.Sleep ();
			}
		}

		/// <summary>Calls the named method, private ones too, on every behaviour of this object.</summary>
		public void SendMessage (string methodName, object value = null)
		{
			// A method that no behaviour has is silently skipped; Unity's SendMessage logs an
			// error for a missing receiver by default.
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour> ().ToList ())
				UnityHost.Call (b, methodName, value);
		}

		/// <summary>
		/// Matches the whole name only; Unity also accepts a slash-separated path through the
		/// hierarchy.
		/// </summary>
		public static GameObject Find (string name) { return Active ().FirstOrDefault (g => g.name == name); }
		/// <summary>
		/// A tag that is not defined gives null, or an empty array below, in this stub, unlike
		/// Unity, which throws.
		/// </summary>
		public static GameObject FindGameObjectWithTag (string tag) { return Active ().FirstOrDefault (g => g.tag == tag); }
		public static GameObject[] FindGameObjectsWithTag (string tag) { return Active ().Where (g => g.tag == tag).ToArray (); }
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Collider collider { get { return GetComponent<Collider> (); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody> (); } }
		public Renderer renderer { get { return GetComponent<Renderer> (); } }
		public T GetComponent<T> () where T : Component { return gameObject.GetComponent<T> (); }
		public T[] GetComponents<T> () where T : Component { return gameObject.GetComponents<T> (); }
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;

		public bool enabled {
			get { return isEnabled; }
			set {
				if (isEnabled == value)
					return;
				isEnabled = value;
				MonoBehaviour b = this as MonoBehaviour;
				if (b != null && b.awoken && gameObject.activeSelf && !UnityHost.loading)
					UnityHost.Call (b, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		internal void Wake ()
		{
			if (!awoken) {
				awoken = true;
				UnityHost.Call (this, "Awake");
			}
			if (enabled)
				UnityHost.Call (this, "OnEnable");
		}

		internal void Sleep ()
		{
			if (awoken && enabled)
				UnityHost.Call (this, "OnDisable");
			UnityHost.StopCoroutines (this, null);
		}

		public Coroutine StartCoroutine (IEnumerator routine) { return UnityHost.StartCoroutine (this, routine, null); }

		public Coroutine StartCoroutine (string methodName)
		{
			IEnumerator routine = (IEnumerator)UnityHost.FindMethod (GetType (), methodName, false).Invoke (this, null);
			return UnityHost.StartCoroutine (this, routine, methodName);
		}

		public void StopCoroutine (string methodName) { UnityHost.StopCoroutines (this, methodName); }

		public static void print (object message) { Debug.Log (message); }
	}

	public class YieldInstruction
	{
	}

	public class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal object waitFor;
		internal float resumeAt;
		internal int frame;
		internal bool done;
	}

	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public class WaitForEndOfFrame : YieldInstruction
	{
	}

	/// <summary>
	/// The player's part of the engine, driven by the host: the frame loop (Start, Update, coroutines,
	/// tweens) and scene loading, which hands the scene's name to sceneBuilder.
	/// </summary>
	public static class UnityHost
	{
		public static Action<string> sceneBuilder;
		public static List<Exception> errors = new List<Exception> ();
		/// <summary>Every object of the loaded scenes, inactive ones too.</summary>
		public static IEnumerable<GameObject> objects { get { return GameObject.all; } }
		internal static bool loading;
		internal static string pendingLevel;
		static List<Coroutine> coroutines = new List<Coroutine> ();
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo> ();
		static int frame;

		internal static MethodInfo FindMethod (Type type, string name, bool withArg)
		{
			string key = type.FullName + "." + name + withArg;
			if (methods.ContainsKey (key))
				return methods [key];
			List<MethodInfo> found = new List<MethodInfo> ();
			for (Type t = type; t != typeof (MonoBehaviour); t = t.BaseType)
				found.AddRange (t.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where (m => m.Name == name && m.GetParameters ().Length <= 1));
			return methods [key] = found.FirstOrDefault (m => m.GetParameters ().Length == (withArg ? 1 : 0)) ?? found.FirstOrDefault ();
		}

		internal static void Call (MonoBehaviour b, string name, object arg = null)
		{
			MethodInfo m = FindMethod (b.GetType (), name, arg != null);
			if (m == null)
				return;
			try {
				m.Invoke (b, m.GetParameters ().Length == 1 ? new object[] { arg } : null);
			} catch (Exception e) {
				Fail (e is TargetInvocationException ? e.InnerException : e);
			}
		}

		/// <summary>Logs an exception thrown in a callback; as in Unity, the rest of the frame goes on.</summary>
		internal static void Fail (Exception e)
		{
			errors.Add (e);
			string at = (e.StackTrace ?? "").Split ('\n') [0].Trim ();
			Debug.LogError (e.GetType ().Name + ": " + e.Message + " " + at);
		}

		internal static Coroutine StartCoroutine (MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			Coroutine c = new Coroutine { owner = owner, routine = routine, methodName = methodName, frame = frame };
			if (!owner.gameObject.activeSelf) {
				Debug.LogError ("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				c.done = true;
				return c;
			}
			coroutines.Add (c);
			Step (c);
			return c;
		}

		internal static void StopCoroutines (MonoBehaviour owner, string methodName)
		{
			foreach (Coroutine c in coroutines)
				if (c.owner == owner && (methodName == null || c.methodName == methodName))
					c.done = true;
		}

		static void Step (Coroutine c)
		{
			try {
				if (!c.routine.MoveNext ()) {
					c.done = true;
					return;
				}
				c.waitFor = c.routine.Current;
				if (c.waitFor is WaitForSeconds)
					c.resumeAt = Time.time + ((WaitForSeconds)c.waitFor).seconds;
			} catch (Exception e) {
				c.done = true;
				Fail (e);
			}
		}

		static bool Ready (Coroutine c)
		{
			if (c.waitFor is WaitForSeconds)
				return Time.time >= c.resumeAt;
			if (c.waitFor is WWW)
				return ((WWW)c.waitFor).isDone;
			if (c.waitFor is Coroutine)
				return ((Coroutine)c.waitFor).done;
			// WaitForEndOfFrame, like any other value, lets the coroutine go on in the next
			// frame's coroutine pass; in Unity it resumes at the end of the same frame.
			return true;
		}

		static List<MonoBehaviour> Live ()
		{
			return GameObject.Active ().SelectMany (g => g.components.OfType<MonoBehaviour> ()).ToList ();
		}

		static bool IsLive (MonoBehaviour b) { return b.enabled && b.gameObject.activeSelf && !b.destroyed; }

		/// <summary>One frame: Start where due, Update, the coroutines that may go on, tweens, then a pending scene load.</summary>
		public static void RunFrame (float seconds)
		{
			frame++;
			Time.unscaledDeltaTime = seconds;
			// realtimeSinceStartup grows only by the seconds handed to each frame, not with the
			// clock as in Unity.
			Time.realtimeSinceStartup += seconds;
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			List<MonoBehaviour> behaviours = Live ();
			foreach (MonoBehaviour b in behaviours) {
				if (!b.started && IsLive (b)) {
					b.started = true;
					Call (b, "Start");
				}
			}
			foreach (MonoBehaviour b in behaviours)
				if (IsLive (b))
					Call (b, "Update");
			bool stepped = true;
			while (stepped) {
				stepped = false;
				foreach (Coroutine c in coroutines.ToList ()) {
					if (!c.done && c.frame < frame && Ready (c)) {
						c.frame = frame;
						Step (c);
						stepped = true;
					}
				}
			}
			coroutines.RemoveAll (c => c.done);
			LeanTween.update ();
			if (pendingLevel != null) {
				string level = pendingLevel;
				pendingLevel = null;
				LoadLevel (level);
			}
		}

		/// <summary>Runs frames of a thirtieth of a second for that much game time, as fast as the machine can.</summary>
		public static void Run (float seconds)
		{
			for (float t = 0; t < seconds - 0.001f; t += 1f / 30f)
				RunFrame (1f / 30f);
		}

		/// <summary>Drops the objects not kept by DontDestroyOnLoad, builds the scene, then wakes its active objects.</summary>
		public static void LoadLevel (string name)
		{
			foreach (GameObject go in GameObject.all.Where (g => !g.kept).ToList ())
				Destroy (go);
			int first = GameObject.all.Count;
			loading = true;
			try {
				sceneBuilder (name);
			} finally {
				loading = false;
			}
			foreach (GameObject go in GameObject.all.Skip (first).Where (g => g.activeSelf).ToList ())
				foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour> ().ToList ())
					b.Wake ();
		}

		static void Destroy (GameObject go)
		{
			if (go.activeSelf) {
				foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour> ().ToList ()) {
					b.Sleep ();
					Call (b, "OnDestroy");
				}
			}
			go.destroyed = true;
			go.components.ForEach (c => c.destroyed = true);
			GameObject.all.Remove (go);
		}

		/// <summary>A fresh start: every object, kept ones too, coroutines, time scale and preferences.</summary>
		public static void Reset ()
		{
			GameObject.all.ToList ().ForEach (Destroy);
			coroutines.Clear ();
			errors.Clear ();
			pendingLevel = null;
			Time.timeScale = 1f;
			PlayerPrefs.DeleteAll ();
		}
	}

	public static class Application
	{
		/// <summary>As in Unity, the scene changes at the end of the frame.</summary>
		public static void LoadLevel (string name) { UnityHost.pendingLevel = name; }
	}

	public static class Time
	{
		public static float deltaTime;
		public static float unscaledDeltaTime;
		public static float timeScale = 1f;
		public static float time;
		public static float realtimeSinceStartup;
	}

	public static class Debug
	{
		/// <summary>
		/// LogError writes to standard output just as Log does; Unity records it as an error entry.
		/// </summary>
		public static void Log (object message) { Console.WriteLine (message); }
		public static void LogError (object message) { Console.WriteLine (message); }
		public static void DrawRay (Vector3 start, Vector3 dir, Color color, float duration) { }
	}

	public class Transform : Component
	{
		Transform parentTransform;
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion rotation = Quaternion.identity;

		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 p = position;
				parentTransform = value;
				position = p;
			}
		}

		public Vector3 position {
			// A parent adds only its position, and its rotation and scale are not applied as in
			// Unity: a child at local (0,0,1) under a parent at (1,0,0) turned 90° about y is at
			// (1,0,1) here and (2,0,0) in Unity.
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler (value.x, value.y, value.z); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public void LookAt (Vector3 worldPosition) { rotation = Quaternion.LookRotation (worldPosition - position); }
		public void Translate (float x, float y, float z) { position += rotation * new Vector3 (x, y, z); }
	}

	/// <summary>A sphere of this radius around its object's position.</summary>
	public class Collider : Component
	{
		public bool enabled = true;
		public float radius = 1f;
	}

	public class Renderer : Component
	{
		/// <summary>
		/// Stays true unless set, since nothing is rendered; in Unity it follows whether a camera
		/// sees the renderer.
		/// </summary>
		public bool isVisible = true;
	}

	/// <summary>No physics here: there is nothing to wake.</summary>
	public class Rigidbody : Component
	{
		public void WakeUp () { }
	}

	public class AudioSource : Component
	{
		public bool isPlaying;
		/// <summary>
		/// isPlaying stays true until Stop; in Unity it turns false when the clip ends.
		/// </summary>
		public void Play () { isPlaying = true; }
		public void Stop () { isPlaying = false; }
	}

	public class TextMesh : Component
	{
		public string text = "";
	}

	/// <summary>Walks straight over the ground (x and z) to its destination while enabled.</summary>
	public class NavMeshAgent : MonoBehaviour
	{
		public float speed = 3.5f;
		Vector3 target;
		bool moving;

		public Vector3 destination { get { return target; } set { target = value; moving = true; } }
		public void Stop () { moving = false; }

		void Update ()
		{
			Vector3 to = new Vector3 (target.x, transform.position.y, target.z) - transform.position;
			float step = speed * Time.deltaTime;
			if (moving)
				transform.position += to.magnitude <= step ? to : to.normalized * step;
		}
	}

	public struct RaycastHit
	{
		public Collider collider;
		public float distance;
	}

	public struct LayerMask
	{
		public int value;
		public static implicit operator int (LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask (int value) { return new LayerMask { value = value }; }
	}

	public static class Physics
	{
		/// <summary>The nearest enabled collider of an active object that the ray meets; layers are not modelled.</summary>
		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit ();
			Vector3 dir = direction.normalized;
			foreach (GameObject go in GameObject.Active ()) {
				Collider c = go.collider;
				if (c == null || !c.enabled)
					continue;
				Vector3 to = go.transform.position - origin;
				float along = Vector3.Dot (to, dir);
				float off = to.sqrMagnitude - along * along;
				float r2 = c.radius * c.radius;
				if (to.sqrMagnitude <= r2 || along < 0 || off > r2)
					continue;
				float d = along - (float)Math.Sqrt (r2 - off);
				if (d <= distance && (hitInfo.collider == null || d < hitInfo.distance))
					hitInfo = new RaycastHit { collider = c, distance = d };
			}
			return hitInfo.collider != null;
		}
	}

	/// <summary>Posts for real over HTTP; a coroutine that yields it goes on when the answer is in.</summary>
	public class WWW
	{
		/// <summary>
		/// Requests give up after ten seconds here; Unity's WWW sets no such limit of its own.
		/// </summary>
		static HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds (10) };
		volatile bool done;
		public string error;
		public string text;

		public WWW (string url, byte[] postData, Hashtable headers)
		{
			HttpRequestMessage request = new HttpRequestMessage (HttpMethod.Post, url) { Content = new ByteArrayContent (postData) };
			foreach (DictionaryEntry header in headers)
				request.Content.Headers.TryAddWithoutValidation ((string)header.Key, (string)header.Value);
			Send (request);
		}

		public bool isDone { get { return done; } }

		async void Send (HttpRequestMessage request)
		{
			try {
				HttpResponseMessage response = await client.SendAsync (request);
				text = await response.Content.ReadAsStringAsync ();
				if (!response.IsSuccessStatusCode)
					error = (int)response.StatusCode + " " + response.ReasonPhrase;
			} catch (Exception e) {
				error = e.Message;
			}
			done = true;
		}

		public static string EscapeURL (string s) { return Uri.EscapeDataString (s); }
	}

	/// <summary>Keeps its values in memory for the run.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, int> ints = new Dictionary<string, int> ();
		public static int GetInt (string key, int defaultValue) { return ints.ContainsKey (key) ? ints [key] : defaultValue; }
		public static void SetInt (string key, int value) { ints [key] = value; }
		public static void DeleteAll () { ints.Clear (); }
	}

	public static class Random
	{
		static System.Random random = new System.Random ();
		/// <summary>
		/// NextDouble stays below 1, so max is never returned; Unity's float Range includes max.
		/// </summary>
		public static float Range (float min, float max) { return min + (float)random.NextDouble () * (max - min); }
		public static int Range (int min, int max) { return random.Next (min, max); }
	}

	public static class Mathf
	{
		public static float Ceil (float f) { return (float)Math.Ceiling (f); }
	}

	public struct Color
	{
		public float r, g, b, a;
		public static Color red { get { return new Color { r = 1, a = 1 }; } }
	}
}
