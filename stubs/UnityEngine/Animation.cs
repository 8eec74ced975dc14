// Plain stand-in for the Unity engine's animation and audio (a host program, not rebuilt): clips
// with a length and events, parameters, triggers, a default state; audio sources that print what
// they play. Written for this project.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>At a time in a clip, calls a method with an argument on the animator's object.</summary>
	public class AnimationEvent
	{
		public float time;
		public string functionName;
		/// <summary>
		/// Unity's AnimationEvent carries separate float, int, string and object-reference
		/// parameters; this stub keeps one object, which Step passes as the message argument.
		/// </summary>
		public object parameter;
		public AnimationEvent(float time, string functionName, object parameter = null)
		{
			this.time = time;
			this.functionName = functionName;
			this.parameter = parameter;
		}
	}

	public class AnimationClip : Object
	{
		public float length;
		public bool loop;
		/// <summary>The trigger that starts this clip, and a bool parameter that must hold for it.</summary>
		public string trigger, condition;
		/// <summary>The state the controller goes to when this clip ends, if it names one.</summary>
		public string next;
		public List<AnimationEvent> events = new List<AnimationEvent>();
	}

	public struct AnimatorStateInfo
	{
		public int shortNameHash;
		public float normalizedTime;
		public bool IsName(string name) { return shortNameHash != 0 && Animator.StringToHash(name) == shortNameHash; }
	}

	public class Animator : Behaviour
	{
		public float speed = 1f;
		public string defaultState;
		readonly Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
		public readonly List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		readonly HashSet<string> triggers = new HashSet<string>();
		bool begun;
		string state;
		string nextState;
		float time;

		/// <summary>Gives the animator a clip (the start's part, as the editor's controller would).</summary>
		public AnimationClip AddClip(string name, float length, bool loop = false, string trigger = null, string condition = null, params AnimationEvent[] events)
		{
			var clip = new AnimationClip { name = name, length = length, loop = loop, trigger = trigger, condition = condition };
			clip.events.AddRange(events);
			clips[name] = clip;
			return clip;
		}

		public static int StringToHash(string name)
		{
			if (string.IsNullOrEmpty(name)) return 0;
			unchecked
			{
				int h = (int)2166136261;
				foreach (char c in name) h = (h ^ c) * 16777619;
				return h == 0 ? 1 : h;
			}
		}

		string State { get { return begun ? state : defaultState; } }

		public void SetBool(string name, bool value) { bools[name] = value; }
		public bool GetBool(string name) { bool v; return bools.TryGetValue(name, out v) && v; }
		public void SetFloat(string name, float value) { floats[name] = value; }
		public float GetFloat(string name) { float v; return floats.TryGetValue(name, out v) ? v : 0; }
		public void SetTrigger(string name) { triggers.Add(name); }
		public void ResetTrigger(string name) { triggers.Remove(name); }

		/// <summary>
		/// The layer and normalizedTime arguments are ignored here, so the state always restarts
		/// from time zero, whereas Unity starts it at the given normalized time.
		/// </summary>
		public void Play(string stateName, int layer = -1, float normalizedTime = 0f)
		{
			begun = true;
			state = stateName;
			nextState = null;
			time = 0;
		}

		/// <summary>
		/// Unity blends into the state over transitionDuration; this stub switches at once through
		/// Play and ignores the duration.
		/// </summary>
		public void CrossFade(string stateName, float transitionDuration) { Play(stateName); }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			var clip = Clip(State);
			return new AnimatorStateInfo { shortNameHash = StringToHash(State), normalizedTime = clip == null ? 0 : time / clip.length };
		}

		/// <summary>Set on a clip's last frame: the state it goes to next ("Exit" with none).</summary>
		public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo { shortNameHash = StringToHash(nextState) };
		}

		AnimationClip Clip(string name)
		{
			AnimationClip c;
			return name != null && clips.TryGetValue(name, out c) ? c : null;
		}

		internal void Step(float dt)
		{
			if (!begun) Play(defaultState);
			if (nextState != null)
			{
				bool exit = nextState == "Exit";
				Play(exit ? null : nextState);
				if (exit)
					foreach (var b in behaviours) b.OnStateMachineExit(this, StringToHash(defaultState));
			}
			foreach (var clip in clips.Values)
			{
				if (clip.trigger == null || !triggers.Contains(clip.trigger) || clip.name == state) continue;
				if (clip.condition != null && !GetBool(clip.condition)) continue;
				triggers.Remove(clip.trigger);
				Play(clip.name);
				break;
			}
			var current = Clip(state);
			if (current == null) return;
			string playing = state;
			float before = time;
			time += dt * speed;
			foreach (var e in current.events.ToList())
			{
				if (e.time >= before && (e.time < time || (time >= current.length && e.time <= current.length)))
					gameObject.SendMessage(e.functionName, e.parameter);
				if (state != playing) return;
			}
			if (time < current.length) return;
			if (current.loop)
				time -= current.length;
			else
				nextState = current.next ?? (defaultState != null && defaultState != current.name ? defaultState : "Exit");
		}
	}

	public class AudioClip : Object
	{
		public float length;
		public AudioClip(string name, float length)
		{
			this.name = name;
			this.length = length;
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1f;
		float playTime = -1;

		public bool isPlaying { get { return playTime >= 0; } }

		/// <summary>Prints "[sound] clip".</summary>
		public void Play()
		{
			if (clip == null) return;
			playTime = 0;
			Host.Print("[sound] " + clip.name);
		}

		public void Stop() { playTime = -1; }

		internal void Step(float dt)
		{
			if (!isPlaying) return;
			playTime += dt;
			if (!loop && (clip == null || playTime >= clip.length)) playTime = -1;
		}
	}
}

namespace UnityEngine.Audio
{
	public class AudioMixer : Object
	{
		readonly Dictionary<string, float> values = new Dictionary<string, float>();

		/// <summary>
		/// Unity's mixer returns false for a name that is not an exposed parameter; this stub
		/// stores any name and always returns true.
		/// </summary>
		public bool SetFloat(string name, float value)
		{
			values[name] = value;
			return true;
		}

		/// <summary>
		/// Gives false for any name not set earlier through SetFloat, whereas Unity reads the value
		/// of any exposed parameter.
		/// </summary>
		public bool GetFloat(string name, out float value) { return values.TryGetValue(name, out value); }
	}
}
