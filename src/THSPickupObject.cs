/*
 * On trigger, announces its removal, deactivates and destroys itself, then plays its dialogue;
 * Destroy is deferred until frame end.
 */
using UnityEngine;


public class THSPickupObject : THSInteractable
{

	public void OnRemove() {
		SendChangeEvent ();
		gameObject.SetActive (false);
		Destroy (gameObject);
	}

	override protected void Trigger() {
		OnRemove ();
		base.Trigger ();
	}
}
