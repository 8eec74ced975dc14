// Plain stand-in for the Unity engine's player loop (a host program, not rebuilt): the hooks with
// which the start plays the engine's part (scenes, prefabs, clips, keys, frames) and the frame
// itself. Written for this project.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Object> pendingDestroy = new List<Object>();
		static List<Component> pendingAwake = new List<Component>();
		static int buildDepth;
		static readonly Dictionary<int, string> sceneNames = new Dictionary<int, string>();
		static readonly Dictionary<int, Action> sceneBuilders = new Dictionary<int, Action>();
		internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
		static int? pendingScene;
		internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		internal static HashSet<KeyCode> keysHeld = new HashSet<KeyCode>();
		static readonly Dictionary<KeyCode, int> nextHeld = new Dictionary<KeyCode, int>();
		static readonly HashSet<KeyCode> freshKeys = new HashSet<KeyCode>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		/// <summary>Where the engine's prints go (the console by default).</summary>
		public static TextWriter Out = Console.Out;
		/// <summary>Called by Application.Quit; the start ends the program here.</summary>
		public static Action OnQuit;
		public static bool QuitRequested { get; private set; }
		public static int SceneIndex { get; private set; } = -1;
		public static string SceneName { get; private set; } = "";

		/// <summary>Clears every object, registry and engine state (a fresh engine).</summary>
		public static void Reset()
		{
			foreach (var go in objects)
			{
				go.destroyed = true;
				foreach (var c in go.components) c.destroyed = true;
			}
			objects = new List<GameObject>();
			pendingDestroy = new List<Object>();
			pendingAwake = new List<Component>();
			buildDepth = 0;
			sceneNames.Clear();
			sceneBuilders.Clear();
			resources.Clear();
			pendingScene = null;
			keysDown.Clear();
			keysHeld.Clear();
			nextHeld.Clear();
			freshKeys.Clear();
			QuitRequested = false;
			OnQuit = null;
			SceneIndex = -1;
			SceneName = "";
			Time.Reset();
			PlayerPrefs.Reset();
			Physics2D.Reset();
			UI.Text.printed.Clear();
		}

		public static void RegisterScene(int index, string name, Action build)
		{
			sceneNames[index] = name;
			sceneBuilders[index] = build;
		}

		/// <summary>A prefab: a template under a Resources path whose copies the builder fills.</summary>
		public static GameObject RegisterPrefab(string path, Action<GameObject> build)
		{
			var template = new GameObject(path.Substring(path.LastIndexOf('/') + 1), build);
			resources[path] = template;
			return template;
		}

		public static void RegisterResource(string path, Object asset) { resources[path] = asset; }

		/// <summary>Presses the keys for the next frame.</summary>
		public static void PressKeys(params KeyCode[] keys) { foreach (var k in keys) HoldKey(k, 1); }

		/// <summary>Holds a key down for the next frames.</summary>
		public static void HoldKey(KeyCode key, int frames)
		{
			nextHeld[key] = frames;
			freshKeys.Add(key);
		}

		public static void Print(string line) { Out.WriteLine(line); }

		internal static void RequestQuit()
		{
			QuitRequested = true;
			if (OnQuit != null) OnQuit();
		}

		internal static void LoadScene(int index) { pendingScene = index; }

		internal static void LoadScene(string name)
		{
			foreach (var pair in sceneNames)
				if (pair.Value == name) { pendingScene = pair.Key; return; }
			Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
		}

		/// <summary>Builds a scene at once (the start's first scene, or a test's).</summary>
		public static void LoadSceneNow(int index)
		{
			foreach (var root in objects.Where(o => o.transform.parent == null && !o.persistent).ToList())
				DestroyNow(root);
			SceneIndex = index;
			SceneName = sceneNames[index];
			Print("[scene] " + index + " " + SceneName);
			Build(null, _ => sceneBuilders[index]());
		}

		internal static GameObject Build(string name, Action<GameObject> builder)
		{
			buildDepth++;
			GameObject root = null;
			try
			{
				root = name == null ? null : new GameObject(name);
				builder(root);
			}
			finally
			{
				buildDepth--;
			}
			if (buildDepth == 0)
			{
				var list = pendingAwake;
				pendingAwake = new List<Component>();
				foreach (var c in list)
					if (!c.destroyed && c.gameObject.activeInHierarchy) Awake(c);
			}
			return root;
		}

		internal static void OnComponentAdded(Component c)
		{
			if (c is Transform) return;
			if (buildDepth > 0) pendingAwake.Add(c);
			else if (c.gameObject.activeInHierarchy) Awake(c);
		}

		internal static void OnActivated(GameObject go)
		{
			if (buildDepth > 0) return;
			foreach (var c in go.GetComponentsInChildren<Component>())
				if (!c.awoken && !c.destroyed && c.gameObject.activeInHierarchy) Awake(c);
		}

		static void Awake(Component c)
		{
			if (c.awoken || c is Transform) return;
			c.awoken = true;
			Send(c, "Awake", null);
		}

		internal static IEnumerable<Component> LiveComponents()
		{
			return objects.Where(o => !o.destroyed).SelectMany(o => o.components).Where(c => !c.destroyed);
		}

		/// <summary>Finds a message from the class up through its bases, private ones included.</summary>
		internal static MethodInfo FindMethod(Type type, string name)
		{
			MethodInfo found;
			if (methods.TryGetValue((type, name), out found)) return found;
			for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
			{
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
				if (found != null) break;
			}
			methods[(type, name)] = found;
			return found;
		}

		internal static bool Send(Component c, string name, object arg)
		{
			var m = FindMethod(c.GetType(), name);
			if (m == null) return false;
			object[] args = m.GetParameters().Length == 0 ? null : new[] { arg };
			try
			{
				m.Invoke(c, args);
			}
			catch (TargetInvocationException e)
			{
				// A message that throws ends the rest of the frame here, because the inner
				// exception is rethrown with its original stack trace; Unity instead logs the
				// exception and goes on calling the other scripts.
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
			return true;
		}

		/// <summary>Runs one frame of Time.deltaTime seconds.</summary>
		public static void RunFrame()
		{
			keysDown = new HashSet<KeyCode>(freshKeys);
			freshKeys.Clear();
			keysHeld = new HashSet<KeyCode>(nextHeld.Keys);
			foreach (var k in keysHeld)
				if (nextHeld[k] > 1) nextHeld[k]--; else nextHeld.Remove(k);

			if (pendingScene.HasValue)
			{
				int index = pendingScene.Value;
				pendingScene = null;
				LoadSceneNow(index);
			}

			RunStarts();
			// Each frame runs exactly one FixedUpdate pass and one physics step, where Unity runs
			// as many fixed steps as the elapsed time calls for, possibly none. This loop sends no
			// LateUpdate, which Unity sends after Update.
			ForEachBehaviour("FixedUpdate");
			Physics2D.Step(Time.fixedDeltaTime);
			ForEachBehaviour("Update");
			foreach (var a in Snapshot<Animator>()) if (a.isActiveAndEnabled) a.Step(Time.deltaTime);
			foreach (var s in Snapshot<AudioSource>()) s.Step(Time.deltaTime);
			DestroyPending();
			UI.Text.PrintChanged();
			Time.Advance();
		}

		static List<T> Snapshot<T>() where T : Component
		{
			var list = LiveComponents().OfType<T>().ToList();
			list.Reverse();
			return list;
		}

		static void RunStarts()
		{
			while (true)
			{
				var toStart = Snapshot<Component>().Where(c => !c.started && c.awoken && c.gameObject.activeInHierarchy && (!(c is Behaviour) || ((Behaviour)c).enabled)).ToList();
				if (toStart.Count == 0) return;
				foreach (var c in toStart)
				{
					if (c.started || c.destroyed) continue;
					c.started = true;
					Send(c, "Start", null);
				}
			}
		}

		static void ForEachBehaviour(string message)
		{
			foreach (var b in Snapshot<MonoBehaviour>().Where(b => b.started && b.isActiveAndEnabled).ToList())
				if (b.isActiveAndEnabled) Send(b, message, null);
		}

		static void DestroyPending()
		{
			while (pendingDestroy.Count > 0)
			{
				var list = pendingDestroy;
				pendingDestroy = new List<Object>();
				foreach (var o in list) DestroyNow(o);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (ReferenceEquals(obj, null) || obj.destroyed) return;
			var go = obj as GameObject;
			if (go != null)
			{
				foreach (var child in go.transform.children.ToList()) DestroyNow(child.gameObject);
				foreach (var c in go.components.ToList()) DestroyNow(c);
				go.destroyed = true;
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				objects.Remove(go);
				return;
			}
			var comp = (Component)obj;
			if (comp.awoken) Send(comp, "OnDestroy", null);
			comp.destroyed = true;
			if (!(comp is Transform)) comp.gameObject.components.Remove(comp);
		}
	}
}
