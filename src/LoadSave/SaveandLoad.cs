/*
 * Declares enums for three save slots and for choosing save or load.
 */
using System;

using UnityEngine;

using Newtonsoft.Json;

namespace LoadSave {
	public enum SaveSlot {
		Slot1, Slot2, Slot3
	}
}

namespace LoadSave {
	public enum Action {
		SAVE, LOAD
	}
}
