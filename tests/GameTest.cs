using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test runs on a fresh engine state, with its own save folder, and reads what the game
/// prints.
/// </summary>
public abstract class GameTest : IDisposable
{
	readonly string dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
	readonly StringWriter output = new StringWriter();

	protected GameTest()
	{
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", dir);
		Fresh();
	}

	/// <summary>A new run of the program: a fresh engine with the same save folder.</summary>
	protected void Fresh()
	{
		Host.Reset();
		Host.Out = output;
		Dialoguer.Initialize();
	}

	public void Dispose()
	{
		Host.Reset();
		Host.Out = Console.Out;
		try { Directory.Delete(dir, true); } catch (IOException) { }
	}

	protected string Printed { get { return output.ToString(); } }

	protected static void Start(string scene = null) { GameStart.Begin(scene); }

	protected static void Run(params string[] lines) { foreach (var line in lines) GameStart.Run(line); }

	/// <summary>The intro, the main menu and a new game, up to the backyard with the loading screen gone.</summary>
	protected static void NewGame()
	{
		Start();
		Run("wait 150", "click NewGame", "wait 150");
	}

	protected static GameManager Game { get { return GameManager.Inst(); } }
	protected static PlayerControl Player { get { return GameManager.Inst().Player; } }
	protected static T Menu<T>() where T : GUIMenu { return (T)Game.Interface.GetGUIMenu<T>(); }
	protected static object Field(object target, string name) { return Build.Get(target, name); }

	protected static float Mixer(string name)
	{
		float value;
		Game.MasterMixer.GetFloat(name, out value);
		return value;
	}

	protected static float DB(float volume) { return 20f * (float)Math.Log10(volume); }
}
