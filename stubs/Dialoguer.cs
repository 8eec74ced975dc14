// Stand-in for the "Dialoguer" dialogue engine plug-in: written for this project from its callers
// (GameManager, DialogueGUI, PlayerControl, InventoryGUI), not from the plug-in's code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using DialoguerEditor;

/// <summary>
/// Global variables and a dialogue runner over src/Resources/dialogues.json (copied to the output
/// as Resources/dialogues.json). One dialogue runs at a time.
/// </summary>
public static class Dialoguer
{
	public static readonly DialoguerEvents events = new DialoguerEvents();

	private static bool initialized;
	private static List<bool> booleans = new List<bool>();
	private static List<float> floats = new List<float>();
	private static List<string> strings = new List<string>();
	private static Dictionary<int, Dialogue> dialogues = new Dictionary<int, Dialogue>();

	// The running dialogue: its phases, the index of the current phase, and whether it waits for
	// ContinueDialogue at that phase.
	private static Dialogue current;
	private static int phaseIndex;
	private static bool running;
	private static bool waiting;
	private static bool pumping;

	public static bool IsRunning
	{
		get { return running; }
	}

	/// <summary>
	/// Loads the dialogue data and resets the global variables to its initial values. Stops a
	/// running dialogue without raising events; listeners stay subscribed.
	/// </summary>
	public static void Initialize()
	{
		initialized = true;
		running = false;
		waiting = false;
		current = null;
		booleans = new List<bool>();
		floats = new List<float>();
		strings = new List<string>();
		dialogues = new Dictionary<int, Dialogue>();

		string path = Path.Combine(AppContext.BaseDirectory, "Resources", "dialogues.json");
		if (!File.Exists(path))
		{
			Debug.LogError("Dialoguer: no dialogue data at " + path);
			return;
		}
		JObject root = JObject.Parse(File.ReadAllText(path));
		ReadVariables(root);
		JArray list = root["dialogues"] as JArray;
		if (list == null)
		{
			return;
		}
		foreach (JToken entry in list)
		{
			Dialogue dialogue = new Dialogue();
			dialogue.id = (int)entry["id"];
			dialogue.name = (string)entry["name"];
			JArray phases = entry["phases"] as JArray;
			if (phases != null)
			{
				for (int i = 0; i < phases.Count; i++)
				{
					dialogue.phases.Add(ReadPhase(phases[i], i));
				}
			}
			dialogues[dialogue.id] = dialogue;
		}
	}

	#region global variables

	public static bool GetGlobalBoolean(int index)
	{
		EnsureInitialized();
		return index < booleans.Count ? booleans[index] : false;
	}

	public static void SetGlobalBoolean(int index, bool value)
	{
		EnsureInitialized();
		Grow(booleans, index, false);
		booleans[index] = value;
	}

	public static float GetGlobalFloat(int index)
	{
		EnsureInitialized();
		return index < floats.Count ? floats[index] : 0f;
	}

	public static void SetGlobalFloat(int index, float value)
	{
		EnsureInitialized();
		Grow(floats, index, 0f);
		floats[index] = value;
	}

	public static string GetGlobalString(int index)
	{
		EnsureInitialized();
		return index < strings.Count ? strings[index] : string.Empty;
	}

	public static void SetGlobalString(int index, string value)
	{
		EnsureInitialized();
		Grow(strings, index, string.Empty);
		strings[index] = value;
	}

	/// <summary>
	/// The three lists as a JSON string: {"booleans":[...],"floats":[...],"strings":[...]}.
	/// </summary>
	public static string GetGlobalVariablesState()
	{
		EnsureInitialized();
		JObject state = new JObject();
		state["booleans"] = new JArray(booleans);
		state["floats"] = new JArray(floats);
		state["strings"] = new JArray(strings);
		return JsonConvert.SerializeObject(state);
	}

	/// <summary>
	/// Restores the lists from GetGlobalVariablesState's string; null or empty leaves them as
	/// they are, and a list missing from the string is kept.
	/// </summary>
	public static void SetGlobalVariablesState(string state)
	{
		EnsureInitialized();
		if (string.IsNullOrEmpty(state))
		{
			return;
		}
		ReadVariables(JObject.Parse(state));
	}

	#endregion

	#region running dialogues

	/// <summary>
	/// Starts the dialogue with that id, replacing a running one (which gets no onEnded).
	/// </summary>
	public static void StartDialogue(int id)
	{
		EnsureInitialized();
		Dialogue dialogue;
		if (!dialogues.TryGetValue(id, out dialogue))
		{
			Debug.LogError("Dialoguer: no dialogue with id " + id);
			return;
		}
		current = dialogue;
		phaseIndex = 0;
		running = true;
		waiting = false;
		events.RaiseStarted();
		Pump();
	}

	/// <summary>
	/// Leaves the phase the dialogue waits at: a text phase or Continue wait goes to its next, a
	/// branched text phase to next[choice]. Ignored when nothing waits.
	/// </summary>
	public static void ContinueDialogue(int choice)
	{
		EnsureInitialized();
		if (!running || !waiting)
		{
			return;
		}
		Phase phase = current.phases[phaseIndex];
		int next = phase.next[0];
		if (phase.type == DialogueEditorPhaseTypes.BranchedTextPhase)
		{
			if (choice < 0 || choice >= phase.next.Length)
			{
				Debug.LogError("Dialoguer: choice " + choice + " out of range in " + current.name);
				return;
			}
			next = phase.next[choice];
		}
		waiting = false;
		phaseIndex = next;
		Pump();
	}

	public static void EndDialogue()
	{
		EnsureInitialized();
		if (!running)
		{
			return;
		}
		running = false;
		waiting = false;
		current = null;
		events.RaiseEnded();
	}

	/// <summary>
	/// Runs phases until one waits or the dialogue ends. A handler that calls ContinueDialogue,
	/// StartDialogue or EndDialogue only changes the state, and this loop carries on from it.
	/// </summary>
	private static void Pump()
	{
		if (pumping)
		{
			return;
		}
		pumping = true;
		try
		{
			while (running && !waiting)
			{
				if (phaseIndex < 0 || phaseIndex >= current.phases.Count)
				{
					EndDialogue();
					break;
				}
				Phase phase = current.phases[phaseIndex];
				switch (phase.type)
				{
					case DialogueEditorPhaseTypes.TextPhase:
					case DialogueEditorPhaseTypes.BranchedTextPhase:
						waiting = true;
						DialoguerTextData data = new DialoguerTextData();
						data.text = ReplaceStrings(phase.text);
						data.windowType = phase.type == DialogueEditorPhaseTypes.TextPhase ? DialoguerTextPhaseType.Text : DialoguerTextPhaseType.BranchedText;
						data.choices = phase.choices;
						events.RaiseTextPhase(data);
						break;
					case DialogueEditorPhaseTypes.WaitPhase:
						if (phase.waitType == DialogueEditorWaitTypes.Continue)
						{
							waiting = true;
							events.RaiseWaitStart();
						}
						else
						{
							// Seconds and Frames waits are not supported: go straight on.
							phaseIndex = phase.next[0];
						}
						break;
					case DialogueEditorPhaseTypes.SendMessagePhase:
						phaseIndex = phase.next[0];
						events.RaiseMessageEvent(phase.message, phase.metadata);
						break;
					case DialogueEditorPhaseTypes.EndPhase:
						EndDialogue();
						break;
					default:
						Debug.LogWarning("Dialoguer: unsupported " + phase.type + " in " + current.name + ", skipped");
						phaseIndex = phase.next[0];
						break;
				}
			}
		}
		finally
		{
			pumping = false;
		}
	}

	#endregion

	#region data

	private class Dialogue
	{
		public int id;
		public string name;
		public List<Phase> phases = new List<Phase>();
	}

	private class Phase
	{
		public DialogueEditorPhaseTypes type;
		public string text = string.Empty;
		public string[] choices = new string[0];
		public string message = string.Empty;
		public string metadata = string.Empty;
		public DialogueEditorWaitTypes waitType = DialogueEditorWaitTypes.Continue;
		// One entry (or one per choice for a branched text phase).
		public int[] next;
	}

	private static Phase ReadPhase(JToken token, int index)
	{
		Phase phase = new Phase();
		phase.type = (DialogueEditorPhaseTypes)Enum.Parse(typeof(DialogueEditorPhaseTypes), (string)token["type"]);
		if (token["text"] != null)
		{
			phase.text = (string)token["text"];
		}
		if (token["choices"] != null)
		{
			phase.choices = token["choices"].ToObject<string[]>();
		}
		if (token["message"] != null)
		{
			phase.message = (string)token["message"];
		}
		if (token["metadata"] != null)
		{
			phase.metadata = (string)token["metadata"];
		}
		if (token["waitType"] != null)
		{
			phase.waitType = (DialogueEditorWaitTypes)Enum.Parse(typeof(DialogueEditorWaitTypes), (string)token["waitType"]);
		}
		JToken next = token["next"];
		if (next == null || next.Type == JTokenType.Null)
		{
			// A missing next means the following phase (for every choice of a branched one).
			int count = Math.Max(1, phase.choices.Length);
			phase.next = new int[count];
			for (int i = 0; i < count; i++)
			{
				phase.next[i] = index + 1;
			}
		}
		else if (next.Type == JTokenType.Array)
		{
			phase.next = next.ToObject<int[]>();
		}
		else
		{
			phase.next = new int[] { (int)next };
		}
		return phase;
	}

	private static void ReadVariables(JObject root)
	{
		if (root["booleans"] != null)
		{
			booleans = root["booleans"].ToObject<List<bool>>();
		}
		if (root["floats"] != null)
		{
			floats = root["floats"].ToObject<List<float>>();
		}
		if (root["strings"] != null)
		{
			strings = root["strings"].ToObject<List<string>>();
		}
	}

	private static void EnsureInitialized()
	{
		if (!initialized)
		{
			Initialize();
		}
	}

	private static void Grow<T>(List<T> list, int index, T value)
	{
		while (list.Count <= index)
		{
			list.Add(value);
		}
	}

	private static string ReplaceStrings(string text)
	{
		return Regex.Replace(text ?? string.Empty, "<s([0-9]+)>", match => GetGlobalString(int.Parse(match.Groups[1].Value)) ?? string.Empty);
	}

	#endregion
}

/// <summary>
/// The events Dialoguer raises while a dialogue runs.
/// </summary>
public class DialoguerEvents
{
	public event Action onStarted;
	public event Action onEnded;
	public event Action<DialoguerTextData> onTextPhase;
	// Message name, then metadata.
	public event Action<string, string> onMessageEvent;
	// A Continue wait began; ContinueDialogue ends it.
	public event Action onWaitStart;

	internal void RaiseStarted()
	{
		if (onStarted != null)
		{
			onStarted();
		}
	}

	internal void RaiseEnded()
	{
		if (onEnded != null)
		{
			onEnded();
		}
	}

	internal void RaiseTextPhase(DialoguerTextData data)
	{
		if (onTextPhase != null)
		{
			onTextPhase(data);
		}
	}

	internal void RaiseMessageEvent(string message, string metadata)
	{
		if (onMessageEvent != null)
		{
			onMessageEvent(message, metadata);
		}
	}

	internal void RaiseWaitStart()
	{
		if (onWaitStart != null)
		{
			onWaitStart();
		}
	}
}

public class DialoguerTextData
{
	public string text;
	public DialoguerTextPhaseType windowType;
	public string[] choices;
}

/// <summary>
/// Moves its object's position linearly to a target over a time, then removes itself.
/// </summary>
public class DialogueriTween : MonoBehaviour
{
	private Vector3 from;
	private Vector3 to;
	private float duration;
	private float elapsed;
	private bool finished;

	public static void MoveTo(GameObject go, Vector3 position, float seconds)
	{
		DialogueriTween tween = go.GetComponent<DialogueriTween>();
		// A finished tween is already being destroyed, so it cannot be reused.
		if (tween == null || tween.finished)
		{
			tween = go.AddComponent<DialogueriTween>();
		}
		tween.from = go.transform.position;
		tween.to = position;
		tween.duration = seconds;
		tween.elapsed = 0f;
		if (seconds <= 0f)
		{
			tween.Finish();
		}
	}

	private void Update()
	{
		if (finished)
		{
			return;
		}
		elapsed += Time.deltaTime;
		if (elapsed >= duration)
		{
			Finish();
			return;
		}
		transform.position = Vector3.Lerp(from, to, elapsed / duration);
	}

	private void Finish()
	{
		finished = true;
		transform.position = to;
		Destroy(this);
	}
}
