/*
 * Sets a target object's active state from a game state at Start: active when the state is set,
 * inactive otherwise, with useNegation inverting both. With checkContinuous, a later change event
 * for that state latches a flag that Update applies each frame.
 */
using UnityEngine;

public class EnableIfGameState : MonoBehaviour {

	public GameState gameState;
	public GameObject gameObjectToEnable;
	public bool useNegation;
	public bool destroyOnStart;
	private bool flagForDeactive;
	public bool checkContinuous = true;


	void Start () {
		if(!GameManager.Inst().CheckGameState(gameState)) {
			gameObjectToEnable.SetActive(useNegation);
		}
		else {
			gameObjectToEnable.SetActive(!useNegation);
		}
		if(checkContinuous) {
			GameManager.Inst().OnGameEvent += HandleGameEvent;
		}
		// Runs after the subscription; when this object is the one destroyed, OnDestroy removes
		// the handler again.
		if(destroyOnStart && !gameObjectToEnable.activeSelf) {
			DestroyImmediate(gameObjectToEnable);
		}
	}

	public void HandleGameEvent (GameEvent gameEvent, object data, System.Type type)
	{ 
		switch (gameEvent)
		{
		case GameEvent.OnGameStateChange:
			// Any change event naming the state sets the flag; nothing clears it.
			if( (GameState) data == gameState) {
				flagForDeactive = true;
			}
			break;
		}
	}

	void OnDestroy () {
		if(checkContinuous)
			GameManager.Inst().OnGameEvent -= HandleGameEvent;
	}

	void Update () {
		if(flagForDeactive){
			gameObjectToEnable.SetActive(!useNegation);
		}
	}
}
