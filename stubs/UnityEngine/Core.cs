// Stand-in for the Unity engine (not Unity itself): objects, components, transforms, colliders and
// the frame loop in Unity's order, doing plainly what the game's scripts and the host call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		/// <summary>
		/// Here the copy keeps the original's name, whereas Unity appends "(Clone)". A component
		/// comes back as a bare shallow copy here, whereas Unity copies the component's whole
		/// GameObject.
		/// </summary>
		public static Object Instantiate(Object original)
		{
			return original.Clone();
		}

		internal virtual Object Clone()
		{
			return (Object)MemberwiseClone();
		}

		/// <summary>
		/// Only a GameObject is destroyed in this stub, and a component passed in is ignored. Unity
		/// removes that component.
		/// </summary>
		public static void Destroy(Object obj)
		{
			if (obj is GameObject go)
				Engine.destroying.Add(go);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }

		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

		internal Component CloneTo(GameObject go)
		{
			var copy = (Component)MemberwiseClone();
			copy.gameObject = go;
			if (copy is MonoBehaviour b)
				b.awoken = b.started = false;
			return copy;
		}
	}

	public class Behaviour : Component
	{
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public void Invoke(string methodName, float time)
		{
			Engine.invokes.Add((this, methodName, Engine.time + time));
		}

		public static void print(object message)
		{
			Engine.Log(message.ToString());
		}

		internal void Send(string message, params object[] args)
		{
			var key = (GetType(), message);
			if (!Engine.methods.TryGetValue(key, out MethodInfo method))
				Engine.methods[key] = method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			method?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public int layer;
		public bool activeSelf { get; private set; } = true;
		public Transform transform { get; }
		internal List<Component> components = new List<Component>();
		internal bool destroyed, visible;

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			Engine.objects.Add(this);
		}

		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			activeSelf = value;
			Engine.Wake(this);
		}

		public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

		public T AddComponent<T>() where T : Component, new()
		{
			var component = new T { gameObject = this };
			components.Add(component);
			Engine.Wake(this);
			return component;
		}

		/// <summary>
		/// Only whole names match in this stub, while Unity's Find also accepts a path such as
		/// "Parent/Child".
		/// </summary>
		public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

		internal IEnumerable<GameObject> Tree() => transform.children.SelectMany(c => c.gameObject.Tree()).Prepend(this);

		internal override Object Clone()
		{
			var copy = CloneUnder(null);
			Engine.Wake(copy);
			return copy;
		}

		GameObject CloneUnder(Transform parent)
		{
			var copy = new GameObject(name) { tag = tag, layer = layer, activeSelf = activeSelf };
			copy.transform.parent = parent;
			copy.transform.localPosition = parent == null ? transform.position : transform.localPosition;
			copy.transform.localScale = transform.localScale;
			copy.transform.rotation = transform.rotation;
			copy.components.AddRange(components.Skip(1).Select(c => c.CloneTo(copy)));
			foreach (var child in transform.children)
				child.gameObject.CloneUnder(copy.transform);
			return copy;
		}
	}

	/// <summary>Translation-only hierarchy: the world position is the parent's plus localPosition.</summary>
	public class Transform : Component
	{
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion rotation = Quaternion.identity;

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

		public Vector3 position
		{
			get => parent == null ? localPosition : parent.position + localPosition;
			set => localPosition = parent == null ? value : value - parent.position;
		}

		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 up => rotation * Vector3.up;

		public void Translate(float x, float y, float z)
		{
			Translate(new Vector3(x, y, z));
		}

		public void Translate(Vector3 translation)
		{
			position += rotation * translation;
		}

		public Transform FindChild(string name) => children.FirstOrDefault(c => c.gameObject.name == name);
	}

	/// <summary>An axis-aligned box of the given size, centred on its transform.</summary>
	public class Collider : Component
	{
		public Vector3 size = Vector3.one;

		internal bool Touches(Collider other)
		{
			Vector3 d = transform.position - other.transform.position;
			return Math.Abs(d.x) * 2 <= size.x + other.size.x && Math.Abs(d.y) * 2 <= size.y + other.size.y && Math.Abs(d.z) * 2 <= size.z + other.size.z;
		}
	}

	public static class Physics
	{
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask) =>
			Engine.Colliders().Where(c => (layerMask & 1 << c.gameObject.layer) != 0 && Vector3.Distance(c.transform.position, position) <= radius).ToArray();
	}

	public static class LayerMask
	{
		public static readonly string[] names = new string[32];

		static LayerMask()
		{
			new[] { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" }.CopyTo(names, 0);
		}

		public static int NameToLayer(string layerName) => Array.IndexOf(names, layerName);
	}

	/// <summary>Main camera: the active one tagged MainCamera. What lies behind its z is invisible.</summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public float aspect = 16f / 9f;
		public static Camera current;
		public static Camera main => Engine.objects.Where(o => o.tag == "MainCamera" && o.activeInHierarchy).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);
	}

	/// <summary>What the host calls: scenes by index and name, one frame at a time, and the lines it shows.</summary>
	public static class Engine
	{
		public static Action<string> Log = Console.WriteLine;
		public static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
		public static string sceneName;
		public static float time;
		public static bool quit;
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<GameObject> destroying = new List<GameObject>();
		internal static List<(MonoBehaviour behaviour, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
		internal static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		internal static object pendingScene;
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		static bool loading;

		public static IEnumerable<GameObject> Objects => objects.Where(o => o.activeInHierarchy);

		public static void Reset()
		{
			time = 0;
			quit = false;
			pendingScene = null;
			Time.timeScale = 1;
			AudioListener.pause = false;
			Input.held.Clear();
			Input.down.Clear();
			Input.mouseDown = false;
			Input.acceleration = Vector3.zero;
		}

		/// <summary>Builds the scene with Awake held back, as a loaded scene's fields are all set before any Awake.</summary>
		public static void LoadScene(int index)
		{
			objects.Clear();
			invokes.Clear();
			touching.Clear();
			loading = true;
			scenes[index].build();
			loading = false;
			sceneName = scenes[index].name;
			foreach (var o in objects.ToList())
				Wake(o);
			Log("scene loaded: " + sceneName);
		}

		internal static void Wake(GameObject go)
		{
			if (loading || !go.activeInHierarchy)
				return;
			foreach (var b in go.Tree().Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList())
			{
				if (!b.awoken)
				{
					b.awoken = true;
					b.Send("Awake");
				}
			}
		}

		internal static IEnumerable<Collider> Colliders() => Objects.Select(o => o.GetComponent<Collider>()).Where(c => c != null);

		static List<MonoBehaviour> Behaviours() => Objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

		static void Each(string message)
		{
			foreach (var b in Behaviours())
			{
				if (b.started && b.gameObject.activeInHierarchy)
					b.Send(message);
			}
		}

		static void SendAll(GameObject go, string message, params object[] args)
		{
			foreach (var b in go.components.OfType<MonoBehaviour>().ToList())
				b.Send(message, args);
		}

		public static void Step()
		{
			time += Time.deltaTime;
			foreach (var b in Behaviours())
			{
				if (!b.started && b.gameObject.activeInHierarchy)
				{
					b.started = true;
					b.Send("Start");
				}
			}
			Each("FixedUpdate");

			var colliders = Colliders().ToList();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < colliders.Count; i++)
			{
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					if (!a.Touches(b))
						continue;
					now.Add((a, b));
					if (!touching.Contains((a, b)))
					{
						// Any two touching colliders get OnTriggerEnter in this stub, without the
						// trigger flag or Rigidbody that Unity needs. No OnTriggerStay or
						// OnTriggerExit follows.
						SendAll(a.gameObject, "OnTriggerEnter", b);
						SendAll(b.gameObject, "OnTriggerEnter", a);
					}
				}
			}
			touching = now;

			Each("Update");
			foreach (var due in invokes.Where(i => i.time <= time).ToList())
			{
				invokes.Remove(due);
				due.behaviour.Send(due.method);
			}
			Each("LateUpdate");

			Camera camera = Camera.main;
			if (camera != null)
			{
				Camera.current = camera;
				foreach (var o in Objects.ToList())
				{
					// Visibility here only asks whether an object is level with or ahead of the
					// camera in z, and every object gets the messages. Unity sends them only for
					// renderers, judged by the camera's view.
					bool visible = o.transform.position.z >= camera.transform.position.z;
					if (visible)
						SendAll(o, "OnWillRenderObject");
					else if (o.visible)
						SendAll(o, "OnBecameInvisible");
					o.visible = visible;
				}
				Camera.current = null;
			}

			foreach (var go in destroying.ToList())
			{
				foreach (var o in go.Tree().ToList())
				{
					o.destroyed = true;
					objects.Remove(o);
				}
				go.transform.parent = null;
			}
			destroying.Clear();
			invokes.RemoveAll(i => i.behaviour.gameObject.destroyed);

			if (pendingScene != null)
			{
				object scene = pendingScene;
				pendingScene = null;
				LoadScene(scene is string n ? scenes.FindIndex(s => s.name == n) : (int)scene);
			}
		}
	}
}
