// Plain stand-in for the Unity engine's services (a host program, not rebuilt): console, keys,
// application, PlayerPrefs, Resources, scenes, screen, camera and sprites. Written for this project.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { Host.Print(message == null ? "Null" : message.ToString()); }
		public static void LogWarning(object message) { Host.Print("Warning: " + message); }
		public static void LogError(object message) { Host.Print("Error: " + message); }
	}

	public enum KeyCode
	{
		None, Backspace, Tab, Return, Escape, Space,
		Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow, DownArrow, RightArrow, LeftArrow
	}

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key) { return Host.keysDown.Contains(key); }
		public static bool GetKey(KeyCode key) { return Host.keysHeld.Contains(key); }
	}

	public static class Application
	{
		/// <summary>The folder named by GAME_DATA_DIR, else one under the user's home.</summary>
		public static string persistentDataPath
		{
			get
			{
				var dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
				if (string.IsNullOrEmpty(dir))
					dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "adventure-game");
				Directory.CreateDirectory(dir);
				return dir;
			}
		}

		public static void Quit() { Host.RequestQuit(); }
	}

	/// <summary>Kept in PlayerPrefs.json under persistentDataPath by Save, read back at the next run.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null)
					values = File.Exists(FilePath) ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();
				return values;
			}
		}

		internal static void Reset() { values = null; }

		public static string GetString(string key, string defaultValue = "")
		{
			string v;
			return Values.TryGetValue(key, out v) ? v : defaultValue;
		}

		public static void SetString(string key, string value) { Values[key] = value; }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { Values.Remove(key); }
		public static void Save() { File.WriteAllText(FilePath, JsonConvert.SerializeObject(Values)); }
	}

	public static class Resources
	{
		public static Object Load(string path)
		{
			Object o;
			return Host.resources.TryGetValue(path, out o) ? o : null;
		}

		public static T Load<T>(string path) where T : Object { return Load(path) as T; }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 1920 by 1080 in this stub, where Unity reports the real window or display size.
		/// </summary>
		public static int width { get { return 1920; } }
		public static int height { get { return 1080; } }
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public bool orthographic = true;
		/// <summary>
		/// This returns the Camera component even when it is disabled, where Unity gives the first
		/// enabled camera tagged MainCamera.
		/// </summary>
		public static Camera main
		{
			get
			{
				var go = GameObject.FindWithTag("MainCamera");
				return go == null ? null : go.GetComponent<Camera>();
			}
		}
	}

	/// <summary>A blank placeholder image with a size in world units.</summary>
	public class Sprite : Object
	{
		public Bounds bounds;
		public Sprite(string name, float width, float height)
		{
			this.name = name;
			bounds = new Bounds(Vector3.zero, new Vector3(width, height, 0));
		}
	}

	public class Renderer : Component
	{
		bool _enabled = true;
		/// <summary>Showing a hidden renderer prints "[sprite] Name shown".</summary>
		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (value && !_enabled && gameObject.activeInHierarchy) Host.Print("[sprite] " + name + " shown");
				_enabled = value;
			}
		}
		public string sortingLayerName = "Default";
		public int sortingOrder;
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
		public bool flipX;
		public Bounds bounds
		{
			get
			{
				var size = sprite == null ? Vector3.zero : Vector3.Scale(sprite.bounds.size, transform.lossyScale);
				return new Bounds(transform.position, new Vector3(Math.Abs(size.x), Math.Abs(size.y), 0));
			}
		}
	}

	public class StateMachineBehaviour : ScriptableObject
	{
		public virtual void OnStateMachineExit(Animator animator, int stateMachinePathHash) { }
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name;
		public int buildIndex;
	}

	public static class SceneManager
	{
		/// <summary>Takes effect at the next frame.</summary>
		public static void LoadScene(int sceneBuildIndex) { Host.LoadScene(sceneBuildIndex); }
		public static void LoadScene(string sceneName) { Host.LoadScene(sceneName); }
		public static Scene GetActiveScene() { return new Scene { name = Host.SceneName, buildIndex = Host.SceneIndex }; }
	}
}
