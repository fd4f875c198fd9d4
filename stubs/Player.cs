// Part of the plain engine stand-in: the host's side of the engine (scenes, resources, input device, frames) and the player loop that sends the scripts' messages.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Player
	{
		public static string PrefsPath;
		public static RuntimePlatform Platform = RuntimePlatform.WindowsPlayer;
		public static string BundleIdentifier = "com.example.seaplane";
		public static bool Quitting;

		static Dictionary<int, Action> scenes = new Dictionary<int, Action>();
		static Dictionary<string, Func<Object>> builders = new Dictionary<string, Func<Object>>();
		static Dictionary<string, Object> built = new Dictionary<string, Object>();
		static Dictionary<Type, Dictionary<string, MethodInfo>> messages = new Dictionary<Type, Dictionary<string, MethodInfo>>();
		static double fixedTime;

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Component> components = new List<Component>();
		internal static List<Object> destroyQueue = new List<Object>();
		internal static bool building;
		internal static bool assetMode;
		internal static int pendingLevel = -1;

		/// <summary>
		/// LoadLevel(index) runs build after destroying the roots not kept by DontDestroyOnLoad.
		/// </summary>
		public static void RegisterScene(int index, Action build)
		{
			scenes[index] = build;
		}

		/// <summary>
		/// Built on the first Resources.Load of the name; what it makes is an asset.
		/// </summary>
		public static void RegisterResource(string name, Func<Object> build)
		{
			builders[name] = build;
		}

		internal static Object LoadResource(string name)
		{
			Object found;
			if (!built.TryGetValue(name, out found)) {
				Func<Object> build;
				if (!builders.TryGetValue(name, out build)) {
					return null;
				}
				bool was = assetMode;
				assetMode = true;
				try {
					found = build();
				} finally {
					assetMode = was;
				}
				built[name] = found;
			}
			return found;
		}

		/// <summary>
		/// Loads the scene at once: Awake is held back while it builds, then runs in creation order.
		/// </summary>
		public static void LoadScene(int index)
		{
			foreach (GameObject go in objects.ToArray()) {
				if (!go.destroyed && go.transform.parent == null && !go.keep) {
					DestroyNow(go);
				}
			}
			building = true;
			try {
				scenes[index]();
			} finally {
				building = false;
			}
			foreach (Component c in components.ToArray()) {
				if (c.gameObject.activeInHierarchy) {
					AwakeOne(c);
				}
			}
			DestroyQueued();
		}

		/// <summary>
		/// One frame of 1/60 s: input edges, fixed steps, Start, Update, LateUpdate, then the
		/// destroys and a level load asked for during the frame.
		/// </summary>
		public static void Frame()
		{
			Input.NextFrame();
			fixedTime += Time.timeScale / 60.0;
			while (fixedTime >= Time.fixedDeltaTime - 1e-6) {
				fixedTime -= Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				RunStarts();
				Run("FixedUpdate");
				Physics.Simulate(Time.fixedDeltaTime);
			}
			Time.deltaTime = Time.timeScale / 60f;
			RunStarts();
			Run("Update");
			Run("LateUpdate");
			DestroyQueued();
			if (pendingLevel >= 0) {
				int level = pendingLevel;
				pendingLevel = -1;
				LoadScene(level);
			}
			objects.RemoveAll(o => o.destroyed);
			components.RemoveAll(c => c.destroyed);
			Time.time += Time.deltaTime;
			Time.frameCount++;
		}

		public static void Stop()
		{
			PlayerPrefs.Save();
		}

		public static void SetKey(KeyCode key, bool held)
		{
			Input.SetKey(key, held);
		}

		public static void SetMouse(Vector3 position)
		{
			Input.mousePosition = position;
		}

		public static void SetMouseButton(int button, bool held)
		{
			Input.SetMouseButton(button, held);
		}

		public static void SetTouches(params Touch[] touches)
		{
			Input.SetTouches(touches);
		}

		/// <summary>
		/// Live root objects, in creation order.
		/// </summary>
		public static List<GameObject> Roots()
		{
			return objects.FindAll(go => !go.destroyed && go.transform.parent == null);
		}

		/// <summary>
		/// The saved preferences as "key=value" lines sorted by key.
		/// </summary>
		public static string PrefsText()
		{
			return PlayerPrefs.Text();
		}

		static bool Runs(MonoBehaviour b)
		{
			return b != null && b.awoken && b.enabled && b.gameObject.activeInHierarchy;
		}

		static void RunStarts()
		{
			bool again = true;
			while (again) {
				again = false;
				foreach (Component c in components.ToArray()) {
					MonoBehaviour b = c as MonoBehaviour;
					if (Runs(b) && !b.started) {
						b.started = true;
						again = true;
						Send(b, "Start");
					}
				}
			}
		}

		static void Run(string message)
		{
			foreach (Component c in components.ToArray()) {
				MonoBehaviour b = c as MonoBehaviour;
				if (Runs(b) && b.started) {
					Send(b, message);
				}
			}
		}

		static void Send(Component c, string message)
		{
			MethodInfo m = Message(c.GetType(), message);
			if (m != null) {
				Call(c, m, null);
			}
		}

		internal static void AwakeOne(Component c)
		{
			if (building || c.awoken || c.destroyed || c.gameObject.isAsset) {
				return;
			}
			c.awoken = true;
			if (c is MonoBehaviour) {
				Send(c, "Awake");
			} else {
				c.OnAwake();
			}
		}

		/// <summary>
		/// Awake for the components of an object that has just become active, and of its active children.
		/// </summary>
		internal static void AwakeTree(GameObject go)
		{
			if (building || !go.activeInHierarchy) {
				return;
			}
			foreach (Component c in go.components.ToArray()) {
				AwakeOne(c);
			}
			foreach (Transform t in go.transform.children.ToArray()) {
				AwakeTree(t.gameObject);
			}
		}

		/// <summary>
		/// The method of that name on the type or its bases, private or public, with 0 or 1
		/// parameter; cached per type.
		/// </summary>
		internal static MethodInfo Message(Type type, string name)
		{
			Dictionary<string, MethodInfo> known;
			if (!messages.TryGetValue(type, out known)) {
				known = new Dictionary<string, MethodInfo>();
				messages[type] = known;
			}
			MethodInfo found;
			if (!known.TryGetValue(name, out found)) {
				for (Type t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType) {
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition) {
							found = m;
							break;
						}
					}
				}
				known[name] = found;
			}
			return found;
		}

		/// <summary>
		/// An exception inside a message is printed and the frame goes on.
		/// </summary>
		internal static void Call(Component target, MethodInfo m, object arg)
		{
			object[] args = null;
			ParameterInfo[] ps = m.GetParameters();
			if (ps.Length == 1) {
				Type pt = ps[0].ParameterType;
				if (arg == null && pt.IsValueType) {
					arg = ps[0].HasDefaultValue ? ps[0].DefaultValue : Activator.CreateInstance(pt);
				}
				args = new object[] { arg };
			}
			try {
				m.Invoke(target, args);
			} catch (TargetInvocationException e) {
				Exception x = e.InnerException;
				Console.WriteLine("exception: " + x.GetType().Name + ": " + x.Message + " in " + target.GetType().Name + "." + m.Name);
			}
		}

		static void DestroyQueued()
		{
			Object[] queue = destroyQueue.ToArray();
			destroyQueue.Clear();
			foreach (Object o in queue) {
				DestroyNow(o);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (!obj) {
				return;
			}
			GameObject go = obj as GameObject;
			Component c = obj as Component;
			if (go != null) {
				Transform p = go.transform.m_parent;
				if ((object)p != null) {
					p.children.Remove(go.transform);
				}
				Kill(go);
			} else if (c != null) {
				if (!(c is Transform)) {
					c.gameObject.components.Remove(c);
					c.destroyed = true;
				}
			} else {
				obj.destroyed = true;
			}
		}

		static void Kill(GameObject go)
		{
			foreach (Transform t in go.transform.children) {
				Kill(t.gameObject);
			}
			foreach (Component c in go.components) {
				c.destroyed = true;
			}
			go.destroyed = true;
		}
	}
}
