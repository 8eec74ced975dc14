// Plain stand-in for the Unity engine's UI, events and event system (a host program, not
// rebuilt). The screen is printed: each Text on an active object whose text changed, at the end of
// a frame. Written for this project.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public class UnityEvent
	{
		readonly List<UnityAction> listeners = new List<UnityAction>();
		public void AddListener(UnityAction call) { listeners.Add(call); }
		public void RemoveListener(UnityAction call) { listeners.Remove(call); }
		public void RemoveAllListeners() { listeners.Clear(); }
		public void Invoke() { foreach (var l in listeners.ToList()) l(); }
	}

	public class UnityEvent<T0>
	{
		readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
		public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
		public void RemoveListener(UnityAction<T0> call) { listeners.Remove(call); }
		public void RemoveAllListeners() { listeners.Clear(); }
		public void Invoke(T0 arg0) { foreach (var l in listeners.ToList()) l(arg0); }
	}
}

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
	}

	public class Text : Graphic
	{
		internal static readonly Dictionary<Text, string> printed = new Dictionary<Text, string>();
		public string text = "";

		/// <summary>Prints "[text] ObjectName: text" for each shown Text whose text changed or that was hidden.</summary>
		internal static void PrintChanged()
		{
			foreach (var t in Host.LiveComponents().OfType<Text>().ToList())
			{
				if (!t.gameObject.activeInHierarchy || !t.enabled)
				{
					printed.Remove(t);
					continue;
				}
				string last;
				if (printed.TryGetValue(t, out last) ? last == t.text : string.IsNullOrEmpty(t.text)) continue;
				printed[t] = t.text;
				Host.Print("[text] " + t.name + ": " + t.text);
			}
		}
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public class Selectable : Behaviour
	{
		public bool interactable = true;
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class Slider : Selectable
	{
		public class SliderEvent : UnityEvent<float> { }
		public SliderEvent onValueChanged = new SliderEvent();
		public float minValue = 0f, maxValue = 1f;
		float _value;
		public float value
		{
			get { return _value; }
			set
			{
				var v = Mathf.Clamp(value, minValue, maxValue);
				if (v == _value) return;
				_value = v;
				onValueChanged.Invoke(v);
			}
		}
	}

	public class Toggle : Selectable
	{
		public class ToggleEvent : UnityEvent<bool> { }
		public ToggleEvent onValueChanged = new ToggleEvent();
		bool _isOn;
		public bool isOn
		{
			get { return _isOn; }
			set
			{
				if (value == _isOn) return;
				_isOn = value;
				onValueChanged.Invoke(value);
			}
		}
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem : Behaviour
	{
		static EventSystem _current;
		public GameObject currentSelectedGameObject { get; private set; }

		/// <summary>
		/// Looked up on first use and kept until destroyed here, where Unity sets the current
		/// system when an EventSystem is enabled.
		/// </summary>
		public static EventSystem current
		{
			get
			{
				if (_current == null) _current = Object.FindObjectOfType<EventSystem>();
				return _current;
			}
		}

		public void SetSelectedGameObject(GameObject selected) { currentSelectedGameObject = selected; }
	}
}
