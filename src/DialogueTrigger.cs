/*
 * Plays a configured dialogue through GameManager when the player touches this object's 2D
 * collider or trigger, when a monitored game state changes, or when the level starts, depending on
 * which flags are set. Every path goes through Trigger, which plays only if all required states
 * are set and no negated state is set. Subclasses override Trigger and HandleGameEvent to add
 * behaviour.
 */
using UnityEngine;

public class DialogueTrigger : MonoBehaviour {

	public bool OnEnterCollision;
	public bool OnGameStateChange;
	public GameState[] gameStatesMonitored;

	public bool CheckForGameStateRequirement;
	public GameState[] gameStateRequirements;

	public bool CheckForNegGameStateRequirement;
	public GameState[] negGameStateRequirements;
	public DialoguerDialogues dialogueToTrigger;

	public bool OnStartLevel;

	public DialogueContext context;

	/// <summary>
	/// Subscribes only when a game-event path is enabled; collision triggers need no subscription.
	/// </summary>
	void Start () {
		if(OnGameStateChange || OnStartLevel) {
			GameManager.Inst().OnGameEvent += HandleGameEventMaster;
		}
	}

	virtual protected void Trigger() {
		if(CheckForGameStateRequirements()) {
			GameManager.Inst().PlayDialogue(dialogueToTrigger, context);
		}
	}

	/// <summary>
	/// Either list is skipped when its flag is off or it is null; an empty list passes.
	/// </summary>
	protected bool CheckForGameStateRequirements() {
		if(CheckForGameStateRequirement &&gameStateRequirements != null) {
			for(int i = 0; i < gameStateRequirements.Length; i++) {
				if(!GameManager.Inst().CheckGameState(gameStateRequirements[i])) {
					return false;
				}
			}
		}
		if(CheckForNegGameStateRequirement && negGameStateRequirements != null) {
			for(int i = 0; i < negGameStateRequirements.Length; i++) {
				if(GameManager.Inst().CheckGameState(negGameStateRequirements[i])) {
					return false;
				}
			}
		}
		return true;
	}
	
	public void HandleGameEventMaster (GameEvent gameEvent, object data, System.Type type)
	{ 
		if(OnGameStateChange) {
			switch (gameEvent)
			{
			case GameEvent.OnGameStateChange:
				// Fires Trigger at most once per event, even if the state appears twice in the
				// monitored list.
				for(int i = 0; i < gameStatesMonitored.Length; i++) {
					if( (GameState)data == gameStatesMonitored[i]) {
						Trigger();
						break;
					}
				}
				break;
			// The context cursors are reset only for triggers with OnGameStateChange set.
			case GameEvent.OnDialogueEnd:
				context.Reset();
				break;
			}
		}
		if(OnStartLevel) {
			switch (gameEvent)
			{
			case GameEvent.OnStartLevel:
				if(OnStartLevel) {
					Trigger();
				}
				break;
			// Clearing the flag stops later OnStartLevel events from triggering this object again.
			case GameEvent.OnExitLevel:
				OnStartLevel = false;
				break;
			}
		}
		// Subclass hook, called for every event after the built-in handling.
		HandleGameEvent(gameEvent, data, type );
	}

	virtual protected void HandleGameEvent (GameEvent gameEvent, object data, System.Type type)
	{
	}

	private void OnEnterCollider (GameObject collGameObject) {
		// Only objects tagged Player fire, and only when OnEnterCollision is set.
		if(OnEnterCollision && collGameObject.tag == "Player"){
				Trigger();
		}
	}
	
	private void OnExitCollider (GameObject collGameObject) {
	}
	
	private void OnCollisionEnter2D (Collision2D collision) {
		OnEnterCollider(collision.gameObject);
	}
	
	private void OnCollisionExit2D (Collision2D collision) {
		OnExitCollider(collision.gameObject);
	}
	
	private void OnTriggerEnter2D (Collider2D collider) {
		OnEnterCollider(collider.gameObject);
	}
	
	private void OnTriggerExit2D (Collider2D collider) {
		OnExitCollider(collider.gameObject);
	}
}
