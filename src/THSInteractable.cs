/*
 * Trigger that can be fired on demand through Interact and that raises OnInteractableChange
 * through SendChangeEvent for subclasses.
 */
using UnityEngine;

public class THSInteractable : DialogueTrigger
{
	public event InteractableChangeHandler OnInteractableChange;

	protected void SendChangeEvent () {
		InteractableChangeHandler handler = OnInteractableChange;
		if (handler != null)
		{
			handler(this);
		}
		
	}

	public void Interact(){
		Trigger ();
	}

	/// <summary>
	/// Checks only the required states; the negated list that Trigger also applies is not
	/// consulted.
	/// </summary>
	public bool CanInteract() {
		if(CheckForGameStateRequirement && gameStateRequirements != null) {
			for(int i = 0; i < gameStateRequirements.Length; i++) {
				if(!GameManager.Inst().CheckGameState(gameStateRequirements[i])) {
					return false;
				}
			}
		}
		return true;
	}
}
