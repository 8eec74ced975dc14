using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The start: plays the engine's part. Registers the prefabs and scenes, loads scene 0 (or plays
/// the named scene directly in debug mode), then runs frames from typed lines.
/// </summary>
public static class GameStart
{
	public static void Main(string[] args)
	{
		Host.OnQuit = () => Environment.Exit(0);
		Begin(args.Length > 0 ? args[0] : null);
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			try
			{
				Run(line);
			}
			catch (Exception e)
			{
				Console.WriteLine("error: " + e.Message);
			}
		}
	}

	/// <summary>Registers everything and loads scene 0, or the named scene with debug mode on.</summary>
	public static void Begin(string sceneName = null)
	{
		Prefabs.Register();
		Scenes.Register();
		GameSettings.IsDebugMode = sceneName != null;
		Host.LoadSceneNow(sceneName == null ? 0 : Scenes.Index(sceneName));
		Host.RunFrame();
	}

	/// <summary>Runs one typed line, then prints the state.</summary>
	public static void Run(string line)
	{
		var words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return;
		switch (words[0])
		{
			case "wait":
				Frames(int.Parse(words[1]));
				break;
			case "hold":
				Host.HoldKey(Key(words[1]), int.Parse(words[2]));
				Frames(int.Parse(words[2]));
				break;
			case "click":
				var button = Find<Button>(words[1]);
				EventSystem.current.SetSelectedGameObject(button.gameObject);
				button.onClick.Invoke();
				Frames(1);
				break;
			case "slide":
				Find<Slider>(words[1]).value = float.Parse(words[2], CultureInfo.InvariantCulture);
				Frames(1);
				break;
			case "toggle":
				var toggle = Find<Toggle>(words[1]);
				toggle.isOn = !toggle.isOn;
				Frames(1);
				break;
			default:
				Host.PressKeys(words.Select(Key).ToArray());
				Frames(1);
				break;
		}
		Host.Print(State());
	}

	static void Frames(int n)
	{
		for (int i = 0; i < n && !Host.QuitRequested; i++) Host.RunFrame();
	}

	static KeyCode Key(string name) { return (KeyCode)Enum.Parse(typeof(KeyCode), name, true); }

	static T Find<T>(string name) where T : Component
	{
		var go = GameObject.Find(name);
		var c = go == null ? null : go.GetComponent<T>();
		if (c == null) throw new ArgumentException("no shown " + typeof(T).Name + " named " + name);
		return c;
	}

	/// <summary>The scene, the player's position and facing, and the open menus.</summary>
	public static string State()
	{
		var s = "[state] scene " + Host.SceneIndex + " " + Host.SceneName;
		var player = GameObject.FindWithTag("Player");
		if (player != null)
			s += " | player " + player.transform.position + " facing " + Build.Get(player.GetComponent<PlayerControl>(), "playerDirection");
		var open = UnityEngine.Object.FindObjectsOfType(typeof(ToggleableGUIMenu)).Cast<ToggleableGUIMenu>().Where(m => m.MenuActive).Select(m => m.name);
		s += " | menus: " + string.Join(", ", open);
		if (GameObject.Find("LoadingScreen") != null) s += " | loading";
		return s;
	}
}
