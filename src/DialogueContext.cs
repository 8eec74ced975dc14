/*
 * Holds inspector-assigned objects, actors, animators and motion objects, each handed out in order
 * by its Next method with its own hidden cursor. DialogueTrigger passes the context to
 * GameManager.PlayDialogue and calls Reset on dialogue end, so each list starts again from its
 * first entry.
 */
using UnityEngine;

[System.Serializable]
public class DialogueContext
{
	[HideInInspector]
	public int gameObjectCount;
	public GameObject[] gameObjects;

	[HideInInspector]
	public int actorCount;
	public THSNPC[] actors;

	[HideInInspector]
	public int animatorCount;
	public Animator[] animators;

	[HideInInspector]
	public int animationCount;
	public GameObject[] motionAnimators;

	public string[] strings;
	public THSLevel sceneName;

	public DialogueContext() {
	}

	public void Reset() {
		Debug.Log("object message");

		gameObjectCount = actorCount = animatorCount = animationCount = 0;
	}

	/// <summary>
	/// Returns the current entry and advances the cursor, which stops at the last index: with three
	/// entries, calls return indexes 0, 1, 2, 2, 2 until Reset. An empty array yields null.
	/// </summary>
	public GameObject NextGameObject(){
		if(gameObjects.Length == 0) {
			return null;
		}

		GameObject next = gameObjects[gameObjectCount];
		if(gameObjectCount < (gameObjects.Length - 1)) {
			gameObjectCount++;
		}
		return next;
	}

	public THSNPC NextActor(){
		if(actors.Length == 0) {
			return null;
		}

		THSNPC next = actors[actorCount];
		if(actorCount < (actors.Length - 1)) {
			actorCount++;
		}
		return next;
	}

	public Animator NextAnimator(){
		if(animators.Length == 0) {
			return null;
		}

		Animator next = animators[animatorCount];
		if(animatorCount < (animators.Length - 1)) {
			animatorCount++;
		}
		return next;
	}
	
	public GameObject NextAnimation(){
		if(motionAnimators.Length == 0) {
			return null;
		}

		GameObject next = motionAnimators[animationCount];
		if(animationCount < (motionAnimators.Length - 1)) {
			animationCount++;
		}
		return next;
	}
}
