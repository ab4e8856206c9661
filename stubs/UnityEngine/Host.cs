// Stand-in for what the Unity engine does between the scripts: scene start, the life cycle
// (Awake, OnEnable, Start, Update), coroutines, fixed frames of 1/60 s, input and trigger
// messages. The public members of Host are the host's own (what Unity's player and project
// settings would do); the rest of this assembly is Unity's API.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Host
	{
		public const float FrameTime = 1f / 60f;
		internal static List<GameObject> roots = new List<GameObject>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static bool running;
		internal static int frame;
		internal static double clock;
		static readonly HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();
		internal static readonly string[] layers = new string[32];

		/// <summary>True once the game has called Application.Quit.</summary>
		public static bool QuitRequested { get; internal set; }

		/// <summary>Ends the scene that ran before, so that a new one can be built.</summary>
		public static void Reset()
		{
			foreach (GameObject g in SceneObjects(true).ToList())
			{
				g.destroyed = true;
				foreach (Component c in g.components) c.destroyed = true;
			}
			roots.Clear();
			coroutines.Clear();
			contacts.Clear();
			running = QuitRequested = false;
			frame = 0;
			clock = 0;
			Time.timeScale = 1f;
			Time.deltaTime = Time.smoothDeltaTime = 0f;
			Input.Clear();
		}

		/// <summary>Keeps an object out of the scene: it gets no messages, Instantiate clones it in.</summary>
		public static void MakePrefab(GameObject go) => go.prefab = true;

		/// <summary>Every active object gets Awake, then OnEnable.</summary>
		public static void StartScene()
		{
			running = true;
			Activate(roots.Where(g => g.live).ToList());
		}

		/// <summary>One frame: triggers, Start and Update, then the coroutines that are due.</summary>
		public static void RunFrame()
		{
			frame++;
			Time.deltaTime = Time.smoothDeltaTime = FrameTime * Time.timeScale;
			clock += Time.deltaTime;
			StepPhysics();
			foreach (MonoBehaviour b in Active<MonoBehaviour>())
			{
				if (!b.isLive) continue;
				if (!b.started)
				{
					b.started = true;
					b.Call("Start", null);
				}
				if (b.isLive) b.Call("Update", null);
			}
			foreach (Coroutine c in coroutines.ToList())
			{
				if (c.ready) c.Step();
			}
			coroutines.RemoveAll(c => c.done);
			Input.EndFrame();
		}

		public static void SetKey(KeyCode key, bool held) => Input.SetKey(key, held);

		public static void SetMouse(bool held, Vector2 position)
		{
			Input.mouseHeld = held;
			Input.mousePosition = position;
		}

		public static void SetAcceleration(Vector3 value) => Input.acceleration = value;
		public static void SetLayerName(int layer, string name) => layers[layer] = name;

		public static void SetScreenSize(int width, int height)
		{
			Screen.width = width;
			Screen.height = height;
		}

		public static void Seed(int seed) => Random.source = new System.Random(seed);
		public static void SetPersistentDataPath(string path) => Application.persistentDataPath = path;

		/// <summary>The app goes to the background.</summary>
		public static void Pause()
		{
			foreach (MonoBehaviour b in Active<MonoBehaviour>()) b.Call("OnApplicationPause", true);
		}

		/// <summary>The objects of the scene, depth first in the order they were made.</summary>
		public static IEnumerable<GameObject> SceneObjects() => SceneObjects(false);

		static IEnumerable<GameObject> SceneObjects(bool withPrefabs)
		{
			var stack = new Stack<Transform>(roots.Where(g => withPrefabs || !g.prefab).Select(g => g.transform).Reverse());
			while (stack.Count > 0)
			{
				Transform t = stack.Pop();
				yield return t.gameObject;
				foreach (Transform child in t.Cast<Transform>().Reverse()) stack.Push(child);
			}
		}

		/// <summary>The components of a type on the scene's active objects.</summary>
		internal static List<T> Active<T>() => SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<T>()).ToList();

		internal static void Activate(GameObject go)
		{
			if (go.live) Activate(new List<GameObject> { go });
		}

		// Awake for every behaviour of the activated trees, then OnEnable for each, so that a
		// script may use in OnEnable what a child's Awake prepared.
		static void Activate(List<GameObject> tops)
		{
			var list = new List<MonoBehaviour>();
			foreach (GameObject top in tops) Collect(top.transform, list, true);
			foreach (MonoBehaviour b in list)
			{
				if (b.awoken || !b.gameObject.live) continue;
				b.awoken = true;
				b.Call("Awake", null);
			}
			foreach (MonoBehaviour b in list)
			{
				if (b.isLive || !b.enabled || !b.gameObject.live) continue;
				b.isLive = true;
				b.Call("OnEnable", null);
			}
		}

		static void Collect(Transform t, List<MonoBehaviour> list, bool activeOnly)
		{
			if (activeOnly && !t.gameObject.activeSelf) return;
			list.AddRange(t.gameObject.GetComponents<MonoBehaviour>());
			foreach (Transform child in t) Collect(child, list, activeOnly);
		}

		/// <summary>Behaviours of a tree that left the scene stop, and so do their coroutines.</summary>
		internal static void Deactivate(GameObject go)
		{
			var list = new List<MonoBehaviour>();
			Collect(go.transform, list, false);
			foreach (MonoBehaviour b in list)
			{
				if (!b.isLive) continue;
				b.isLive = false;
				foreach (Coroutine c in coroutines) if (c.owner == b) c.done = true;
				b.Call("OnDisable", null);
			}
		}

		// Overlapping spheres with a Rigidbody on one side send OnTriggerEnter once and
		// OnTriggerExit when they part, to each collider's object and its Rigidbody's object.
		static void StepPhysics()
		{
			List<Collider> cols = Active<Collider>();
			contacts.RemoveWhere(p => !cols.Contains(p.Item1) || !cols.Contains(p.Item2));
			for (int i = 0; i < cols.Count; i++)
			{
				for (int j = i + 1; j < cols.Count; j++)
				{
					Collider a = cols[i], b = cols[j];
					Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
					if ((ra == null && rb == null) || ra == rb) continue;
					bool touching = Vector3.Distance(a.center, b.center) <= a.worldRadius + b.worldRadius;
					if (touching && contacts.Add((a, b))) SendTrigger("OnTriggerEnter", a, b);
					else if (!touching && contacts.Remove((a, b))) SendTrigger("OnTriggerExit", a, b);
				}
			}
		}

		static void SendTrigger(string message, Collider a, Collider b)
		{
			foreach (var (self, other) in new[] { (a, b), (b, a) })
			{
				self.gameObject.SendMessage(message, other);
				Rigidbody body = self.attachedRigidbody;
				if (body != null && body.gameObject != self.gameObject) body.gameObject.SendMessage(message, other);
			}
		}
	}

	public static class Time
	{
		public static float timeScale = 1f;
		public static float deltaTime { get; internal set; }
		public static float smoothDeltaTime { get; internal set; }
		public static float time => (float)Host.clock;
	}

	public enum KeyCode { Escape = 27, UpArrow = 273, DownArrow = 274 }

	public struct Touch
	{
		public Vector2 position;
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		internal static bool mouseHeld;
		public static Vector3 mousePosition { get; internal set; }
		public static Vector3 acceleration { get; internal set; }
		public static Touch[] touches => new Touch[0];
		public static int touchCount => touches.Length;
		public static bool GetKeyDown(KeyCode key) => down.Contains(key);
		public static bool GetKeyUp(KeyCode key) => up.Contains(key);
		public static bool GetMouseButton(int button) => button == 0 && mouseHeld;

		internal static void SetKey(KeyCode key, bool isHeld)
		{
			if (isHeld && held.Add(key)) down.Add(key);
			else if (!isHeld && held.Remove(key)) up.Add(key);
		}

		internal static void EndFrame()
		{
			down.Clear();
			up.Clear();
		}

		internal static void Clear()
		{
			held.Clear();
			EndFrame();
			mouseHeld = false;
			acceleration = Vector3.zero;
		}
	}
}
