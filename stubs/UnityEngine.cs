// Stand-in for the Unity engine: the types and members the game's scripts call, and a plain player
// loop (Engine) that builds a scene from the script named like it and runs it frame by frame.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		/// <summary>
		/// Prints each value unrounded, unlike Unity, which rounds each component to a fixed number
		/// of decimals.
		/// </summary>
		public override string ToString() { return "(" + x + ", " + y + ", " + z + ")"; }
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }

		public bool Contains(Vector3 point) { return point.x >= x && point.x < x + width && point.y >= y && point.y < y + height; }
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	}

	public class GameObject
	{
		public string name;
		public string tag = "Untagged";
		public Transform transform;
		internal bool active = true, persistent;
		internal List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			transform = (Transform)AddComponent(typeof(Transform));
			Engine.objects.Add(this);
		}

		public GameObject gameObject { get { return this; } }

		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value) { active = value; }

		public Component AddComponent(Type type)
		{
			Component component = (Component)Activator.CreateInstance(type);
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public T GetComponent<T>() where T : Component { return components.OfType<T>().FirstOrDefault(); }
	}

	public class Component
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			List<T> found = gameObject.components.OfType<T>().ToList();
			// Inactive children are searched too, unlike Unity, whose GetComponentsInChildren with
			// no argument skips inactive objects.
			foreach (Transform child in transform.children) { found.AddRange(child.GetComponentsInChildren<T>()); }
			return found.ToArray();
		}
	}

	public class Transform : Component
	{
		/// <summary>
		/// A plain field: moving a parent leaves its children where they are, unlike Unity, where a
		/// child's world position follows its parent.
		/// </summary>
		public Vector3 position;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Transform parent;
		public List<Transform> children = new List<Transform>();

		public void SetParent(Transform value)
		{
			// The transform stays in any old parent's children list, and a null parent throws,
			// unlike Unity, which moves it and detaches on null.
			parent = value;
			value.children.Add(this);
		}
	}

	public class Collider : Component { }

	public class GUIText : Component
	{
		public string text = "";
		public int fontSize;
	}

	public class GUITexture : Component
	{
		public Rect pixelInset;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);

		public Rect GetScreenRect()
		{
			return new Rect(transform.position.x * Screen.width + pixelInset.x, transform.position.y * Screen.height + pixelInset.y, pixelInset.width, pixelInset.height);
		}
	}

	public class MonoBehaviour : Component
	{
		internal bool started;

		public void Invoke(string methodName, float time) { Engine.invokes.Add((Engine.time + time, this, methodName)); }

		public static void print(object message) { Debug.Log(message); }

		public static void DontDestroyOnLoad(GameObject target) { target.persistent = true; }
	}

	public static class Screen
	{
		/// <summary>
		/// Writable fields, so a host or test can set the size, unlike Unity, whose Screen.width
		/// and Screen.height are read-only.
		/// </summary>
		public static int width = 1280, height = 800;
	}

	public enum KeyCode { None, Escape }

	// The host sets these for one frame; the loop clears the press at the end of it.
	public static class Input
	{
		public static Vector3 mousePosition;
		public static bool mouseDown;
		public static KeyCode key;

		/// <summary>
		/// Only button 0 ever reports a press, unlike Unity, which also reports the right and
		/// middle buttons.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }

		public static bool GetKeyDown(KeyCode code) { return key == code; }
	}

	public class AsyncOperation
	{
		public float progress;
		public bool isDone;
		internal int steps;
		internal string level;
	}

	public static class Application
	{
		public static string loadedLevelName = "";
		public static List<string> openedURLs = new List<string>();

		public static void LoadLevel(string name) { Engine.pending = name; }

		public static AsyncOperation LoadLevelAsync(string name)
		{
			Engine.loading = new AsyncOperation { level = name };
			return Engine.loading;
		}

		public static void OpenURL(string url)
		{
			openedURLs.Add(url);
			Debug.Log("OpenURL " + url);
		}
	}

	// In memory; GetInt and GetFloat read a number whichever setter wrote it.
	public static class PlayerPrefs
	{
		public static SortedDictionary<string, object> values = new SortedDictionary<string, object>();

		public static void SetInt(string key, int value) { values[key] = value; }

		public static void SetFloat(string key, float value) { values[key] = value; }

		public static void SetString(string key, string value) { values[key] = value; }

		public static int GetInt(string key) { return (int)GetFloat(key); }

		public static float GetFloat(string key)
		{
			object value;
			values.TryGetValue(key, out value);
			return value is int ? (int)value : value is float ? (float)value : 0;
		}

		public static string GetString(string key)
		{
			object value;
			values.TryGetValue(key, out value);
			return value as string ?? "";
		}

		public static void DeleteAll() { values.Clear(); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public static class Random
	{
		static System.Random random = new System.Random();

		public static int Range(int min, int max) { return random.Next(min, max); }
	}

	// The player loop and the host's hands: scenes, frames, clicks, keys and triggers.
	public static class Engine
	{
		public const float step = 0.02f;
		public static float time;
		public static List<GameObject> objects = new List<GameObject>();
		internal static List<(float at, MonoBehaviour who, string method)> invokes = new List<(float, MonoBehaviour, string)>();
		internal static string pending;
		internal static AsyncOperation loading;

		// One frame: Start on new behaviours, Update on active ones, due Invoke calls and tweens, then a
		// pending scene switch.
		public static void Frame()
		{
			time += step;
			List<MonoBehaviour> behaviours = Behaviours();
			foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.started && b.gameObject.activeInHierarchy))
			{
				behaviour.started = true;
				Call(behaviour, "Start");
			}
			foreach (MonoBehaviour behaviour in behaviours.Where(b => b.started && b.gameObject.activeInHierarchy)) { Call(behaviour, "Update"); }
			foreach (var due in invokes.Where(i => i.at <= time + step / 2).OrderBy(i => i.at).ToList())
			{
				invokes.Remove(due);
				Call(due.who, due.method);
			}
			iTween.running.RemoveAll(tween => tween.Step(time));
			if (loading != null && ++loading.steps > 9)
			{
				loading.isDone = true;
				pending = loading.level;
				loading = null;
			}
			else if (loading != null) { loading.progress = loading.steps / 10f; }
			if (pending != null)
			{
				string name = pending;
				pending = null;
				Load(name);
			}
			Input.mouseDown = false;
			Input.key = KeyCode.None;
		}

		public static void Run(float seconds)
		{
			for (int i = 0; i < Math.Round(seconds / step); i++) { Frame(); }
		}

		// The scene's objects go, and the new scene holds one object with the script named like it;
		// each of its public GUITexture, GUIText and GameObject fields gets a child of that kind,
		// each at its own place with a blank 32x32 placeholder inset.
		public static void Load(string name)
		{
			objects.RemoveAll(o => !o.persistent);
			invokes.RemoveAll(i => !i.who.gameObject.persistent);
			iTween.running.Clear();
			Application.loadedLevelName = name;
			Type script = AppDomain.CurrentDomain.GetAssemblies().Select(a => name == "" ? null : a.GetType(name)).FirstOrDefault(t => t != null && t.IsSubclassOf(typeof(MonoBehaviour)));
			if (script == null) { return; }
			GameObject root = new GameObject(name);
			Component main = root.AddComponent(script);
			int place = 0;
			foreach (FieldInfo field in script.GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				Type kind = field.FieldType == typeof(GameObject[]) ? typeof(GameObject) : field.FieldType;
				if (kind != typeof(GameObject) && kind != typeof(GUITexture) && kind != typeof(GUIText)) { continue; }
				object[] made = new object[kind == field.FieldType ? 1 : 2];
				for (int i = 0; i < made.Length; i++)
				{
					GameObject child = new GameObject(field.Name + (made.Length > 1 ? i.ToString() : ""));
					child.transform.SetParent(root.transform);
					child.transform.position = new Vector3(0.05f + 0.1f * (place % 9), 0.05f + 0.1f * (place / 9), 0);
					place++;
					made[i] = kind == typeof(GameObject) ? child : child.AddComponent(kind);
					if (kind == typeof(GUITexture)) { ((GUITexture)made[i]).pixelInset = new Rect(0, 0, 32, 32); }
				}
				field.SetValue(main, made.Length > 1 ? made.Cast<GameObject>().ToArray() : made[0]);
			}
		}

		public static GameObject Find(string name) { return objects.First(o => o.name == name); }

		// Presses the mouse on the middle of the object's texture for one frame; the pointer stays on the screen.
		public static void Click(string name)
		{
			Rect rect = Find(name).GetComponent<GUITexture>().GetScreenRect();
			Input.mousePosition = new Vector3(Math.Clamp(rect.x + rect.width / 2, 0, Screen.width - 1), Math.Clamp(rect.y + rect.height / 2, 0, Screen.height - 1), 0);
			Input.mouseDown = true;
			Frame();
		}

		public static void Key(KeyCode code)
		{
			Input.key = code;
			Frame();
		}

		// An object with the tag enters the scene's trigger.
		public static void Enter(string tag)
		{
			GameObject other = new GameObject(tag) { tag = tag };
			Collider collider = other.AddComponent<Collider>();
			// OnTriggerEnter goes to every behaviour in the scene, unlike Unity, which sends it
			// only to the objects whose colliders meet.
			foreach (MonoBehaviour behaviour in Behaviours()) { Call(behaviour, "OnTriggerEnter", collider); }
		}

		public static void Reset()
		{
			objects.Clear();
			invokes.Clear();
			iTween.running.Clear();
			time = 0;
			pending = null;
			loading = null;
			Application.loadedLevelName = "";
			Application.openedURLs.Clear();
			PlayerPrefs.DeleteAll();
			Screen.width = 1280;
			Screen.height = 800;
			Input.mousePosition = new Vector3();
		}

		static List<MonoBehaviour> Behaviours() { return objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList(); }

		static void Call(MonoBehaviour behaviour, string method, params object[] arguments)
		{
			behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(behaviour, arguments);
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Component { }
}
