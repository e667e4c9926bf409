// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.SceneManagement): a plain
// object model with the members the scripts in src/ call, PlayerPrefs, scenes, and a frame step that
// the host program drives (Engine). Nothing is rendered; it is not Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed, kept;

		/// <summary>False for null and for a destroyed object, as in Unity.</summary>
		public static implicit operator bool(Object o) => o is not null && !o.destroyed;

		public static T FindObjectOfType<T>() where T : Object =>
			Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().FirstOrDefault();

		public static void DontDestroyOnLoad(Object target) => target.kept = true;

		/// <summary>Destroys a GameObject with its components and children; null is ignored.</summary>
		public static void Destroy(Object obj)
		{
			// Unity's Destroy also removes a single component, and it finishes only after the
			// current frame's updates. This stub ignores anything but a GameObject and destroys it
			// at once, so the object reads false straight after the call.
			if (obj is not GameObject g || !g)
			{
				return;
			}
			foreach (var child in g.transform.children.ToArray())
			{
				Destroy(child.gameObject);
			}
			g.components.ForEach(c => c.destroyed = true);
			g.destroyed = true;
			g.transform.parent = null;
			Engine.objects.Remove(g);
		}

		/// <summary>
		/// Clones a GameObject with its children and components. Fields that point into the
		/// original's hierarchy are pointed into the clone's; only the root's name gains "(Clone)".
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			var map = new Dictionary<object, object>();
			var clone = Copy((GameObject)original, map);
			foreach (var c in map.Values.OfType<Component>().Where(c => c is not Transform))
			{
				for (var t = c.GetType(); t != typeof(Object); t = t.BaseType)
				{
					foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						f.SetValue(c, Remap(f.GetValue(c), map));
					}
				}
			}
			clone.name += "(Clone)";
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			return clone;
		}

		static GameObject Copy(GameObject original, Dictionary<object, object> map)
		{
			var g = new GameObject(original.name) { activeSelf = original.activeSelf };
			map[original] = g;
			map[original.transform] = g.transform;
			g.transform.position = original.transform.position;
			g.transform.rotation = original.transform.rotation;
			g.transform.localScale = original.transform.localScale;
			foreach (var c in original.components.Where(c => c is not Transform))
			{
				var copy = (Component)c.MemberwiseClone();
				g.components.Add(copy);
				map[c] = copy;
			}
			foreach (var child in original.transform.children)
			{
				Copy(child.gameObject, map).transform.parent = g.transform;
			}
			return g;
		}

		static object Remap(object value, Dictionary<object, object> map)
		{
			if (value is Object[] array)
			{
				var copy = (Object[])array.Clone();
				for (int i = 0; i < copy.Length; i++)
				{
					copy[i] = (Object)Remap(array[i], map);
				}
				return copy;
			}
			return value is Object && map.TryGetValue(value, out var mapped) ? mapped : value;
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		public readonly Transform transform;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public GameObject gameObject => this;
		public bool activeSelf { get; internal set; } = true;
		public bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
		public void SetActive(bool value) => activeSelf = value;

		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T { gameObject = this };
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		/// <summary>Itself and its active descendants.</summary>
		public T[] GetComponentsInChildren<T>() =>
			Tree().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();

		IEnumerable<GameObject> Tree() => transform.children.SelectMany(c => c.gameObject.Tree()).Prepend(this);
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class Transform : Component
	{
		/// <summary>
		/// Position here is a plain field with no link to the parent: moving a parent leaves its
		/// children where they were. In Unity, a child's world position follows its parent.
		/// </summary>
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1, 1, 1);
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;

		public Transform parent
		{
			get => parentTransform;
			set
			{
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
			}
		}
	}

	public class MonoBehaviour : Component
	{
		public void StartCoroutine(IEnumerator routine) => Engine.Run(this, routine);
	}

	/// <summary>
	/// The host's side of the engine: Frame runs one frame, ReleaseKey makes a key read as released
	/// in the next frame.
	/// </summary>
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly HashSet<MonoBehaviour> awoken = new HashSet<MonoBehaviour>(), started = new HashSet<MonoBehaviour>();
		static readonly List<(Object owner, IEnumerator routine)> routines = new List<(Object, IEnumerator)>();
		static readonly System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
		static KeyCode? released;
		static double last;

		public static void ReleaseKey(KeyCode key) => released = key;

		/// <summary>
		/// Awake once, Start once before the first Update, then FixedUpdate and Update for each
		/// behaviour active in hierarchy; then each coroutine advances one step.
		/// </summary>
		public static void Frame()
		{
			var now = clock.Elapsed.TotalSeconds;
			Time.unscaledDeltaTime = (float)(now - last);
			last = now;
			Input.up = released;
			released = null;
			var live = objects.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
			foreach (var (message, once) in new[] { ("Awake", awoken), ("Start", started), ("FixedUpdate", null), ("Update", (HashSet<MonoBehaviour>)null) })
			{
				foreach (var b in live)
				{
					if (b && b.gameObject.activeInHierarchy && (once == null || once.Add(b)))
					{
						Call(b, message);
					}
				}
			}
			foreach (var r in routines.ToList())
			{
				if (r.owner is not null && !r.owner || !r.routine.MoveNext())
				{
					routines.Remove(r);
				}
			}
			Input.up = null;
		}

		/// <summary>Runs a coroutine to its first yield, then one step a frame while its owner lives.</summary>
		internal static void Run(Object owner, IEnumerator routine)
		{
			if (routine.MoveNext())
			{
				routines.Add((owner, routine));
			}
		}

		static void Call(MonoBehaviour b, string message)
		{
			try
			{
				b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(b, null);
			}
			catch (TargetInvocationException e)
			{
				Debug.Log(e.InnerException);
			}
		}
	}

	public static class Application
	{
		public static event Action quitting;
		public static void Quit() => quitting?.Invoke();
		public static void LoadLevel(string name) => SceneManager.LoadScene(name);
	}

	public static class Input
	{
		internal static KeyCode? up;
		/// <summary>
		/// Only one key, the last one released, reads as up in a frame here. Unity reports every
		/// key released in that frame.
		/// </summary>
		public static bool GetKeyUp(KeyCode key) => up == key;
	}

	public static class Time
	{
		public static float unscaledDeltaTime, timeScale = 1;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	/// <summary>
	/// Ints and floats are kept apart; a missing key reads 0. With the environment variable
	/// PLAYERPREFS naming a file, they are read from it and Save writes them back, one
	/// "key TAB int|float TAB value" a line.
	/// </summary>
	public static class PlayerPrefs
	{
		static readonly string file = Environment.GetEnvironmentVariable("PLAYERPREFS");
		/// <summary>
		/// Ints and floats live in separate tables here, so one key can hold both and GetInt never
		/// sees a float. In Unity, a key holds one value of one type.
		/// </summary>
		static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
		static readonly Dictionary<string, float> floats = new Dictionary<string, float>();

		static PlayerPrefs()
		{
			foreach (var p in File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('\t')) : [])
			{
				if (p.Length == 3 && p[1] == "int")
				{
					ints[p[0]] = int.Parse(p[2], CultureInfo.InvariantCulture);
				}
				else if (p.Length == 3)
				{
					floats[p[0]] = float.Parse(p[2], CultureInfo.InvariantCulture);
				}
			}
		}

		public static int GetInt(string key) => ints.GetValueOrDefault(key);
		public static float GetFloat(string key) => floats.GetValueOrDefault(key);
		public static bool HasKey(string key) => ints.ContainsKey(key) || floats.ContainsKey(key);
		public static void SetInt(string key, int value) => ints[key] = value;
		public static void SetFloat(string key, float value) => floats[key] = value;

		public static void DeleteAll()
		{
			ints.Clear();
			floats.Clear();
		}

		public static void Save()
		{
			if (file != null)
			{
				File.WriteAllLines(file, ints.Select(p => $"{p.Key}\tint\t{p.Value}")
					.Concat(floats.Select(p => $"{p.Key}\tfloat\t{p.Value.ToString(CultureInfo.InvariantCulture)}")));
			}
		}
	}

	public static class Mathf
	{
		public static int CeilToInt(float f) => (int)Math.Ceiling(f);
		public static int RoundToInt(float f) => (int)Math.Round(f);
	}

	/// <summary>
	/// Equality here is exact, field by field. Unity's Vector3 == treats vectors within a tiny
	/// distance of each other as equal.
	/// </summary>
	public record struct Vector3(float x, float y, float z);

	public record struct Quaternion(float x, float y, float z, float w)
	{
		public static Quaternion identity => new Quaternion(0, 0, 0, 1);
	}

	public record struct Color(float r, float g, float b, float a)
	{
		public static Color red => new Color(1, 0, 0, 1);
		public static Color yellow => new Color(1, 0.92f, 0.016f, 1);
		public static Color green => new Color(0, 1, 0, 1);
	}

	public enum KeyCode { Escape }
	public enum TextAnchor { UpperRight, LowerCenter }

	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header) { }
	}

	public class RangeAttribute : Attribute
	{
		public RangeAttribute(float min, float max) { }
	}

	public class Sprite : Object { }
	public class Material : Object { }
	public class Camera : Component { }

	public class Projector : Component
	{
		public Material material;
	}

	public class WheelCollider : Component
	{
		public float suspensionDistance;
		public Vector3 center;
	}
}

namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text = "";
		public Color color;
	}

	public class Image : Component
	{
		public Sprite sprite;
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name;
	}

	public enum LoadSceneMode { Single }

	public static class SceneManager
	{
		static Scene active;
		public static event Action<Scene, LoadSceneMode> sceneLoaded;

		public static Scene GetActiveScene() => active;

		/// <summary>Destroys the scene's objects but those kept by DontDestroyOnLoad, then raises sceneLoaded.</summary>
		public static void LoadScene(string sceneName)
		{
			// The new scene is set up during this call. Unity's LoadScene finishes loading in the
			// next frame.
			foreach (var g in Engine.objects.Where(g => g.transform.parent is null && !g.kept).ToList())
			{
				Object.Destroy(g);
			}
			active = new Scene { name = sceneName };
			sceneLoaded?.Invoke(active, LoadSceneMode.Single);
		}
	}
}
