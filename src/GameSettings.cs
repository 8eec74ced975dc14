/*
 * Holds audio volumes and mode flags; only IsDebugMode is static and shared across instances.
 */
using UnityEngine;

public class GameSettings {
	public static bool IsDebugMode = false;
	public bool GenerationMode = false;
	public bool isIvyMode = false;
	public float MasterVolume = 1f;
	public float MusicVolume = 0.8f;
	public float SfxVolume = 1f;
}
