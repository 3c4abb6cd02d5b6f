// Plain in-memory stand-in of the Unity engine, with only the members that the scripts call: nothing is drawn,
// and the scripts' Awake, OnEnable, Start and OnDisable run as the engine runs them.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		/// <summary>
		/// Position and rotation are ignored here, while Unity places the copy at them.
		/// </summary>
		public static GameObject Instantiate(GameObject original, Vector3 position = default, Quaternion rotation = default)
		{
			GameObject copy = original.Copy();
			if (copy.activeSelf)
				copy.Notify(true);
			return copy;
		}

		/// <summary>
		/// Unity removes the object after the current frame and calls OnDestroy; this stub only
		/// runs OnDisable at once and detaches the object, which stays usable.
		/// </summary>
		public static void Destroy(GameObject gameObject)
		{
			if (gameObject.activeInHierarchy)
				gameObject.Notify(false);
			gameObject.transform.SetParent(null);
		}

		public static void DestroyImmediate(GameObject gameObject)
		{
			Destroy(gameObject);
		}

		internal Object Clone()
		{
			return (Object)MemberwiseClone();
		}
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		public Transform transform;
		public bool activeSelf { get; private set; } = true;

		public GameObject(string name = "New Game Object")
		{
			this.name = name;
			this.transform = AddComponent<Transform>();
		}

		public bool activeInHierarchy
		{
			get { return this.activeSelf && (this.transform.parent == null || this.transform.parent.gameObject.activeInHierarchy); }
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T { gameObject = this };
			this.components.Add(component);
			if (component is Behaviour behaviour && this.activeInHierarchy)
				behaviour.Run(true);
			return component;
		}

		public T GetComponent<T>()
		{
			return this.components.OfType<T>().FirstOrDefault();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			if (!includeInactive && !this.activeInHierarchy)
				return new T[0];
			return this.components.OfType<T>().Concat(this.transform.children.SelectMany(child => child.gameObject.GetComponentsInChildren<T>(includeInactive))).ToArray();
		}

		public void SetActive(bool value)
		{
			bool wasActive = this.activeInHierarchy;
			this.activeSelf = value;
			if (wasActive != this.activeInHierarchy)
				Notify(value);
		}

		/// <summary>
		/// A method that no script has is skipped silently, while Unity's SendMessage logs an error
		/// by default.
		/// </summary>
		public void SendMessage(string methodName)
		{
			foreach (Behaviour behaviour in this.components.OfType<Behaviour>().ToArray())
				behaviour.Send(methodName);
		}

		/// <summary>
		/// Runs the scripts of this object and its active children as they become active or inactive
		/// </summary>
		internal void Notify(bool active)
		{
			foreach (Behaviour behaviour in this.components.OfType<Behaviour>().ToArray())
				behaviour.Run(active);
			foreach (Transform child in this.transform.children.ToArray())
				if (child.gameObject.activeSelf)
					child.gameObject.Notify(active);
		}

		internal GameObject Copy()
		{
			var copy = new GameObject(this.name) { activeSelf = this.activeSelf };
			foreach (Component component in this.components.Skip(1))
			{
				var componentCopy = (Component)component.Clone();
				componentCopy.gameObject = copy;
				if (componentCopy is Behaviour behaviour)
					behaviour.awoken = behaviour.started = false;
				copy.components.Add(componentCopy);
			}
			foreach (Transform child in this.transform.children)
				child.gameObject.Copy().transform.SetParent(copy.transform);
			return copy;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform
		{
			get { return this.gameObject.transform; }
		}

		public T GetComponent<T>()
		{
			return this.gameObject.GetComponent<T>();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			return this.gameObject.GetComponentsInChildren<T>(includeInactive);
		}
	}

	public class Behaviour : Component
	{
		internal bool awoken, started;

		/// <summary>
		/// Start runs right after the first OnEnable here, while Unity calls it just before the
		/// script's first Update.
		/// </summary>
		internal void Run(bool active)
		{
			if (!active)
			{
				Send("OnDisable");
				return;
			}
			if (!this.awoken)
			{
				this.awoken = true;
				Send("Awake");
			}
			Send("OnEnable");
			if (!this.started)
			{
				this.started = true;
				Send("Start");
			}
		}

		internal void Send(string methodName)
		{
			GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
		}
	}

	public class MonoBehaviour : Behaviour
	{
	}

	public class Transform : Component
	{
		internal List<Transform> children = new List<Transform>();
		public Transform parent { get; private set; }

		public int childCount
		{
			get { return this.children.Count; }
		}

		public Transform GetChild(int index)
		{
			return this.children[index];
		}

		public void SetParent(Transform parent, bool worldPositionStays = true)
		{
			this.parent?.children.Remove(this);
			this.parent = parent;
			parent?.children.Add(this);
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public int sortingOrder;
	}

	public class MeshRenderer : Renderer
	{
		public Material material;
	}

	public class Animator : Behaviour
	{
		Dictionary<int, float> layerWeights = new Dictionary<int, float>();

		public void SetLayerWeight(int layerIndex, float weight)
		{
			this.layerWeights[layerIndex] = weight;
		}

		public float GetLayerWeight(int layerIndex)
		{
			return this.layerWeights.TryGetValue(layerIndex, out float weight) ? weight : 0;
		}
	}

	public class Material : Object
	{
	}

	public class TextAsset : Object
	{
		public string text;
	}

	public class Texture2D : Object
	{
		public int width, height;
	}

	public class Sprite : Object
	{
		public Texture2D texture;

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return new Sprite { texture = texture };
		}
	}

	public struct Vector2
	{
		/// <summary>
		/// The coordinates are dropped, unlike Unity's Vector2, which keeps x and y.
		/// </summary>
		public Vector2(float x, float y)
		{
		}
	}

	public struct Vector3
	{
		public static Vector3 zero;
	}

	public struct Quaternion
	{
		public static Quaternion identity;
	}

	public struct Rect
	{
		public Rect(float x, float y, float width, float height)
		{
		}
	}

	public static class Application
	{
		/// <summary>
		/// A settable field here, so tests can move it; Unity's Application.dataPath is read-only.
		/// </summary>
		public static string dataPath = Path.Combine(Directory.GetCurrentDirectory(), "Assets");
	}

	public static class Resources
	{
		// A file under a Resources folder of Assets, by its path without extension
		public static Object Load(string path)
		{
			foreach (string folder in Directory.GetDirectories(Application.dataPath, "Resources", SearchOption.AllDirectories))
			{
				string file = Path.Combine(folder, path);
				string name = Path.GetFileName(path);
				if (File.Exists(file + ".txt"))
					return new TextAsset { name = name, text = File.ReadAllText(file + ".txt") };
				if (File.Exists(file + ".png"))
				{
					byte[] png = File.ReadAllBytes(file + ".png");
					return new Texture2D { name = name, width = BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(16)), height = BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(20)) };
				}
				if (File.Exists(file + ".mat"))
					return new Material { name = name };
			}
			return null;
		}

		public static T Load<T>(string path) where T : Object
		{
			Object asset = Load(path);
			if (typeof(T) == typeof(Sprite) && asset is Texture2D texture)
				asset = new Sprite { name = texture.name, texture = texture };
			return asset as T;
		}
	}

	public static class JsonUtility
	{
		static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

		public static string ToJson(object obj)
		{
			return JsonSerializer.Serialize(obj, obj.GetType(), options);
		}

		public static T FromJson<T>(string json)
		{
			return JsonSerializer.Deserialize<T>(json, options);
		}
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Kept in memory only, unlike Unity, which stores the values on disk.
		/// </summary>
		static readonly Dictionary<string, int> values = new Dictionary<string, int>();

		public static int GetInt(string key, int defaultValue)
		{
			return values.TryGetValue(key, out int value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			values[key] = value;
		}

		public static bool HasKey(string key)
		{
			return values.ContainsKey(key);
		}

		public static void DeleteKey(string key)
		{
			values.Remove(key);
		}

		public static void DeleteAll()
		{
			values.Clear();
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}
}
