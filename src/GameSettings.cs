using UnityEngine;

public class GameSettings {
	public static bool IsDebugMode = false;
	/// <summary>
	/// Default volumes are fractions, with music starting below master and effects.
	/// </summary>
	public bool GenerationMode = false;
	public bool isIvyMode = false;
	public float MasterVolume = 1f;
	public float MusicVolume = 0.8f;
	public float SfxVolume = 1f;
}
