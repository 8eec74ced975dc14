// A plain stand-in for the InControl input plug-in, written for this project; not the plug-in's code.
// Only the members the game's scripts use. Keys are read from UnityEngine.Input; there is no
// gamepad here, so control bindings never fire.
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace InControl
{
	// Names equal UnityEngine.KeyCode member names, so a Key maps to a KeyCode by name.
	public enum Key
	{
		None,
		A,
		D,
		F,
		I,
		K,
		M,
		S,
		W,
		Space,
		Escape,
		LeftArrow,
		RightArrow,
		UpArrow,
		DownArrow
	}

	public enum InputControlType
	{
		None,
		DPadLeft,
		DPadRight,
		DPadUp,
		DPadDown,
		LeftStickLeft,
		LeftStickRight,
		LeftStickUp,
		LeftStickDown,
		Action1,
		Action2,
		Action3,
		Action4,
		LeftBumper,
		RightBumper,
		Command
	}

	public class PlayerActionSet
	{
		protected PlayerAction CreatePlayerAction(string name) {
			return new PlayerAction(name);
		}

		protected PlayerOneAxisAction CreateOneAxisPlayerAction(PlayerAction negativeAction, PlayerAction positiveAction) {
			return new PlayerOneAxisAction(negativeAction, positiveAction);
		}
	}

	public class PlayerAction
	{
		public string Name;
		List<KeyCode> keys = new List<KeyCode>();
		List<InputControlType> controls = new List<InputControlType>();

		public PlayerAction(string name) {
			Name = name;
		}

		public void AddDefaultBinding(Key key) {
			keys.Add((KeyCode)System.Enum.Parse(typeof(KeyCode), key.ToString()));
		}

		// Kept, but never fires: there is no gamepad here.
		public void AddDefaultBinding(InputControlType control) {
			controls.Add(control);
		}

		public bool WasPressed {
			get {
				foreach(KeyCode k in keys) {
					if(Input.GetKeyDown(k)) return true;
				}
				return false;
			}
		}

		public bool IsPressed {
			get {
				foreach(KeyCode k in keys) {
					if(Input.GetKey(k)) return true;
				}
				return false;
			}
		}

		public float Value {
			get { return IsPressed ? 1f : 0f; }
		}
	}

	public class PlayerOneAxisAction
	{
		PlayerAction negative;
		PlayerAction positive;

		public PlayerOneAxisAction(PlayerAction negativeAction, PlayerAction positiveAction) {
			negative = negativeAction;
			positive = positiveAction;
		}

		public float Value {
			get { return positive.Value - negative.Value; }
		}
	}

	public class TouchManager
	{
		static TouchManager instance;
		public bool controlsEnabled;

		public static TouchManager Instance {
			get {
				if(instance == null) instance = new TouchManager();
				return instance;
			}
		}
	}

	public static class InputManager
	{
		static InputDevice activeDevice = new InputDevice();

		public static InputDevice ActiveDevice {
			get { return activeDevice; }
		}
	}

	public class InputDevice
	{
		public void Vibrate(float leftMotor, float rightMotor) {
			Debug.Log("[rumble] " + leftMotor.ToString(CultureInfo.InvariantCulture) + " " + rightMotor.ToString(CultureInfo.InvariantCulture));
		}
	}

	public class BindingSource
	{
	}

	public class BindingListenOptions
	{
	}
}
