/*
 * Maps string keys to GameObjects through a concrete, non-generic UDictionary subclass that can be
 * marked Serializable.
 */
using UnityEngine;

[System.Serializable]
public class GameObjectDictionary : AdvancedInspector.UDictionary<string, GameObject> { }

[System.Serializable]
public class DialogueRequestData {
	
	public GameObjectDictionary gameObjects;
	
	public DialogueRequestData () {
		
	}
}
