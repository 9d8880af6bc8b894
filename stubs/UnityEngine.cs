// Stand-in for the game engine (UnityEngine, UnityEngine.UI, UnityEngine.AI): only the members that
// src/ and example/ call. Engine holds the scenes and runs the frame loop and the coroutines; nothing
// is rendered and there is no physics, so the caller says when objects touch. Vectors and rotations
// are System.Numerics' own.
global using Vector3 = System.Numerics.Vector3;
global using Quaternion = System.Numerics.Quaternion;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }

		public static Object FindObjectOfType(Type type)
		{
			return FindObjectsOfType(type).FirstOrDefault();
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			var found = Engine.Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<Component>()).Where(type.IsInstanceOfType).ToArray();
			var array = (Object[])Array.CreateInstance(type, found.Length);
			Array.Copy(found, array, found.Length);
			return array;
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public bool activeSelf = true;
		public readonly Transform transform;
		readonly List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.Objects.Add(this);
		}

		public GameObject gameObject { get { return this; } }

		public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			bool was = activeInHierarchy;
			activeSelf = value;
			if (!was && activeInHierarchy && !Engine.building)
				Wake();
		}

		// Awake for the behaviours of this object and its active children that have not woken.
		internal void Wake()
		{
			if (!activeSelf)
				return;
			foreach (var b in GetComponents<MonoBehaviour>().Where(b => !b.awoken))
			{
				b.awoken = true;
				Engine.Call(b, "Awake");
			}
			foreach (var child in transform.children.ToArray())
				child.gameObject.Wake();
		}

		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public T[] GetComponents<T>()
		{
			return components.OfType<T>().ToArray();
		}

		public T[] GetComponentsInChildren<T>()
		{
			if (!activeInHierarchy)
				return new T[0];
			return GetComponents<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();
		}

		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T { gameObject = this };
			components.Add(c);
			return c;
		}

		/// <summary>
		/// Only exact names match in this stub; Unity also accepts a slash-separated path through
		/// the hierarchy.
		/// </summary>
		public static GameObject Find(string name)
		{
			return Engine.Objects.FirstOrDefault(o => o.activeInHierarchy && o.name == name);
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			return FindGameObjectsWithTag(tag).FirstOrDefault();
		}

		/// <summary>
		/// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Engine.Objects.Where(o => o.activeInHierarchy && o.tag == tag).ToArray();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public void StartCoroutine(IEnumerator routine)
		{
			Engine.StartCoroutine(this, routine);
		}
	}

	public class Transform : Component
	{
		/// <summary>
		/// Position is a plain field here: moving or turning a parent leaves its children where
		/// they were, whereas in Unity children follow their parent.
		/// </summary>
		public Vector3 position;
		public Quaternion rotation = Quaternion.Identity;
		public Vector3 localScale = Vector3.One;
		internal readonly List<Transform> children = new List<Transform>();
		Transform up;

		public Transform parent
		{
			get { return up; }
			set
			{
				up?.children.Remove(this);
				up = value;
				up?.children.Add(this);
			}
		}

		public Vector3 forward { get { return Vector3.Transform(Vector3.UnitZ, rotation); } }

		public void LookAt(Transform target)
		{
			LookAt(target.position);
		}

		public void LookAt(Vector3 point)
		{
			var d = Vector3.Normalize(point - position);
			rotation = Quaternion.CreateFromYawPitchRoll(MathF.Atan2(d.X, d.Z), -MathF.Asin(d.Y), 0);
		}

		public void RotateAround(Vector3 point, Vector3 axis, float degrees)
		{
			var turn = Quaternion.CreateFromAxisAngle(Vector3.Normalize(axis), degrees * MathF.PI / 180);
			position = point + Vector3.Transform(position - point, turn);
			rotation = turn * rotation;
		}
	}

	public static class Mathf
	{
		public static float Floor(float f) { return MathF.Floor(f); }
		public static int FloorToInt(float f) { return (int)MathF.Floor(f); }
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Math.Clamp(t, 0f, 1f); }
	}

	public static class Time
	{
		public static float deltaTime;
		public static float timeScale = 1;
	}

	public class WaitForSeconds
	{
		public readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public static class PlayerPrefs
	{
		public static readonly SortedDictionary<string, int> values = new SortedDictionary<string, int>();
		public static int GetInt(string key) { return values.TryGetValue(key, out int v) ? v : 0; }
		public static void SetInt(string key, int value) { values[key] = value; }
	}

	public enum KeyCode { Escape }

	public static class Input
	{
		public static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
	}

	public static class Application
	{
		public static int loadedLevel;
		public static string loadedLevelName, lastURL;
		public static bool quit;

		public static void LoadLevel(string name) { Engine.pending = name; }
		public static void LoadLevel(int index) { Engine.pending = Engine.SceneName(index); }

		public static void OpenURL(string url)
		{
			lastURL = url;
			Console.WriteLine("open " + url);
		}

		public static void Quit()
		{
			quit = true;
			Console.WriteLine("quit");
		}
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;

		public static Camera main { get { return Object.FindObjectsOfType(typeof(Camera)).Cast<Camera>().FirstOrDefault(c => c.enabled && c.gameObject.tag == "MainCamera"); } }
	}

	public class Canvas : Behaviour { }

	public class Animator : Behaviour
	{
		public string state;
		public void Play(string stateName) { state = stateName; }
	}

	public enum RigidbodyConstraints { None = 0, FreezeAll = 126 }

	public class Rigidbody : Component
	{
		public RigidbodyConstraints constraints;
	}

	public class Collider : Component { }

	public class CapsuleCollider : Collider { }

	public class Collision
	{
		public GameObject gameObject;
	}

	public class AudioClip : Object { }

	public class Sprite : Object { }

	public class AudioSource : Behaviour
	{
		public static AudioClip lastClip;

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
		{
			lastClip = clip;
			Console.WriteLine("sound " + clip.name);
		}
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		/// <summary>
		/// The required type is ignored in this stub; Unity adds the named component when a
		/// component with this attribute is added.
		/// </summary>
		public RequireComponent(Type type) { }
	}

	/// <summary>
	/// The engine's own loop: scenes registered by name in build order, loading, frames and coroutines.
	/// </summary>
	public static class Engine
	{
		public const float FrameLength = 0.02f;
		public static readonly List<GameObject> Objects = new List<GameObject>();
		static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
		static readonly List<Routine> routines = new List<Routine>();
		internal static string pending;
		internal static bool building;
		static double time;
		static int frame;

		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public double until;
			public int frame;
		}

		/// <summary>
		/// Starts afresh, as a new run of the program: no scenes, nothing saved, time at its normal pace.
		/// </summary>
		public static void Boot()
		{
			scenes.Clear();
			Objects.Clear();
			routines.Clear();
			PlayerPrefs.values.Clear();
			Time.timeScale = 1;
			AudioListener.volume = 1;
			Application.quit = false;
		}

		public static void AddScene(string name, Action build)
		{
			scenes.Add((name, build));
		}

		internal static string SceneName(int index)
		{
			return scenes[index].name;
		}

		/// <summary>
		/// Replaces the scene with the one asked for by Application.LoadLevel, if any, and wakes it.
		/// </summary>
		public static void LoadPending()
		{
			if (pending == null)
				return;
			int index = scenes.FindIndex(s => s.name == pending);
			if (index < 0)
				Console.WriteLine("scene " + pending + " is not in the build");
			pending = null;
			if (index < 0)
				return;
			Objects.Clear();
			routines.Clear();
			Application.loadedLevel = index;
			Application.loadedLevelName = scenes[index].name;
			building = true;
			scenes[index].build();
			building = false;
			Console.WriteLine("scene " + Application.loadedLevelName + " loaded");
			foreach (var o in Objects.Where(o => o.transform.parent == null).ToArray())
				o.Wake();
		}

		public static void Frame()
		{
			LoadPending();
			frame++;
			Time.deltaTime = FrameLength * Time.timeScale;
			time += Time.deltaTime;
			foreach (var b in Behaviours())
				if (!b.started && Live(b))
				{
					b.started = true;
					Call(b, "Start");
				}
			// FixedUpdate runs exactly once per frame here, before Update; Unity runs it on its
			// own fixed step, zero or more times per frame.
			foreach (var b in Behaviours())
				if (b.started && Live(b))
					Call(b, "FixedUpdate");
			foreach (var b in Behaviours())
				if (b.started && Live(b))
					Call(b, "Update");
			foreach (var r in routines.ToArray())
			{
				if (!r.owner.gameObject.activeInHierarchy)
					routines.Remove(r);
				else if (r.until >= 0 ? time >= r.until : frame > r.frame)
					Step(r);
			}
		}

		static MonoBehaviour[] Behaviours()
		{
			return Objects.SelectMany(o => o.GetComponents<MonoBehaviour>()).ToArray();
		}

		static bool Live(MonoBehaviour b)
		{
			return b.enabled && b.gameObject.activeInHierarchy;
		}

		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
		{
			var r = new Routine { owner = owner, body = body };
			routines.Add(r);
			Step(r);
		}

		// Runs the routine up to its next yield: 0 or null waits a frame, WaitForSeconds scaled time.
		static void Step(Routine r)
		{
			bool more = false;
			try { more = r.body.MoveNext(); }
			catch (Exception e) { Report(r.owner, e); }
			if (!more)
			{
				routines.Remove(r);
				return;
			}
			r.frame = frame;
			r.until = r.body.Current is WaitForSeconds w ? time + w.seconds : -1;
		}

		/// <summary>
		/// Calls the method of that name, public or not, if the target has one; what it throws is
		/// printed, as the engine's console would, and play goes on.
		/// </summary>
		public static void Call(object target, string method, params object[] args)
		{
			var m = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			try { m?.Invoke(target, args); }
			catch (TargetInvocationException e) { Report(target, e.InnerException); }
		}

		static void Report(object target, Exception e)
		{
			Console.WriteLine("error in " + target.GetType().Name + ": " + e.Message);
		}

		/// <summary>
		/// Sends a message such as OnTriggerEnter to every behaviour on the object.
		/// </summary>
		public static void Send(GameObject to, string message, object arg)
		{
			foreach (var b in to.GetComponents<MonoBehaviour>())
				Call(b, message, arg);
		}
	}
}

namespace UnityEngine.UI
{
	public class Image : Behaviour
	{
		float fill = 1;
		public Sprite sprite;

		public float fillAmount { get { return fill; } set { fill = Math.Clamp(value, 0f, 1f); } }
	}

	public class Text : Behaviour
	{
		public string text = "";
	}

	/// <summary>
	/// Unlike Unity's Button, this one has no onClick event; clicks reach scripts only through the
	/// example's click command.
	/// </summary>
	public class Button : Behaviour { }
}

namespace UnityEngine.AI
{
	public class NavMeshAgent : Behaviour
	{
		public Vector3 destination;

		/// <summary>
		/// The agent never moves toward the destination in this stub, while Unity's agent walks the
		/// navmesh to it; the call always reports success.
		/// </summary>
		public bool SetDestination(Vector3 target)
		{
			destination = target;
			return true;
		}
	}
}
