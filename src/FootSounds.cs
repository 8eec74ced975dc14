/*
 * Picks a footstep clip for a soil type from inspector-assigned arrays, avoiding the clip picked
 * last time for that same type. lastIndex carries over between calls and resets whenever the
 * requested type changes.
 */
using UnityEngine;

public class FootSounds : MonoBehaviour {
	public AudioClip[] Dirt;
	public AudioClip[] Grass;
	public AudioClip[] Brick;
	public AudioClip[] Stone;
	public AudioClip[] Gravel;
	public AudioClip[] Water;
	public AudioClip[] Wood;
	public AudioClip[] Indoor;
	public AudioClip[] Sand;
	public AudioClip[] Snow;
	public AudioClip[] Carpet;


	SoilType currSoilType;
	int lastIndex = -1;

	public AudioClip GetRandomSound(SoilType soilType){
		if(soilType != currSoilType){
			lastIndex = -1;
		}
		currSoilType = soilType;
		AudioClip[] sounds = null;
		// Dirt and Grass use their own arrays; every other listed type, from Brick through Carpet,
		// draws from Indoor.
		switch(soilType){
		case SoilType.Dirt:
			sounds = Dirt;
			break;
		case SoilType.Grass:
			sounds = Grass;
			break;

		case SoilType.Brick:
			sounds = Indoor;
			break;
		case SoilType.Stone:
			sounds = Indoor;
			break;
		case SoilType.Gravel:
			sounds = Indoor;
			break;
		case SoilType.Water:
			sounds = Indoor;
			break;
		case SoilType.Wood:
			sounds = Indoor;
			break;
		case SoilType.Indoor:
			sounds = Indoor;
			break;
		case SoilType.Sand:
			sounds = Indoor;
			break;
		case SoilType.Snow:
			sounds = Indoor;
			break;
		case SoilType.Carpet:
			sounds = Indoor;
			break;
			
		case SoilType.None:
			return null;
		}

		if(sounds == null || sounds.Length == 0) return null;
		if(sounds.Length == 1) return sounds[0];
		// Rerolls until the index differs from the last one, so with two clips they alternate. The
		// length check above guarantees at least two clips here, so the loop can finish.
		int newIndex = -2;
		do{
			newIndex = Random.Range(0, sounds.Length);
		}while(lastIndex == newIndex);
		lastIndex = newIndex;
		return sounds[lastIndex];
	}
}
