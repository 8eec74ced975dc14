/*
 * Keeps a list of the interactables touching this sensor, by trigger or by collision, and passes
 * Interact to the nearest one. An object is added only if it can interact when it enters. While
 * listed, the sensor is subscribed to its OnInteractableChange event. The object is dropped and
 * unsubscribed when that event fires or when contact ends.
 */
using UnityEngine;
using System.Collections.Generic;

public class InteractSensor : MonoBehaviour
{
	List<THSInteractable> npcs = new List<THSInteractable>();
	
	public void OnInteractableChangeEvent(THSInteractable interactable) {
		interactable.OnInteractableChange -= OnInteractableChangeEvent;
		npcs.Remove(interactable);
	}
	
	void OnEnterCollider(GameObject collGameObject) {

		THSInteractable npc = collGameObject.GetComponent<THSInteractable>();
		// An object that refuses interaction on entry is not added later, even if it starts
		// allowing interaction, until contact begins again.
		if(npc == null || !npc.CanInteract())
			return;

		npc.OnInteractableChange += OnInteractableChangeEvent;

		npcs.Add(npc);
	}
	
	void OnExitCollider(GameObject collGameObject) {
		THSInteractable potentialNPC = collGameObject.GetComponent<THSInteractable>();

		// The Contains check stops the code from unsubscribing objects it never subscribed to.
		if(potentialNPC == null || !npcs.Contains(potentialNPC))
			return;

		potentialNPC.OnInteractableChange -= OnInteractableChangeEvent;
		
		npcs.Remove(potentialNPC);
	}
	
	void OnCollisionEnter2D(Collision2D collision) {
		OnEnterCollider(collision.gameObject);
	}
	
	void OnCollisionExit2D(Collision2D collision) {
		OnExitCollider(collision.gameObject);
	}
	
	void OnTriggerEnter2D(Collider2D collider) {
		OnEnterCollider(collider.gameObject);
	}
	
	void OnTriggerExit2D(Collider2D collider) {
		OnExitCollider(collider.gameObject);
	}
	
	public THSInteractable GetClosestNPC() {
		// Needs at least one entry, which Interact checks through CanInteract. Ties keep the
		// earlier entry because the comparison is strict.
		int closestNPCIndex = 0;
		float closestNPCDist = Vector3.Distance(transform.position, npcs[0].transform.position);
		for(int i = 1; i < npcs.Count; i++) {
			float dist = Vector3.Distance(transform.position, npcs[i].transform.position);
			if(dist < closestNPCDist) {
				closestNPCDist = dist;
				closestNPCIndex = i;
			}
		}
		return npcs[closestNPCIndex];
	}
	
	public void Interact() {
		if(!CanInteract())
			return;
		
		THSInteractable closestNPC = GetClosestNPC();
		closestNPC.Interact();
	}
	
	public bool CanInteract() {
		return (npcs.Count > 0);
	}
}
