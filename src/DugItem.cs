/*
 * A buried item inside a soil that keeps a list of the hole sensors its trigger currently
 * overlaps. Dig detaches it from those sensors, marks it for deletion and returns its item and
 * quantity. FixedUpdate deactivates and destroys the object only once trigger exits have emptied
 * that list. LoadSaveInfo and GetSaveInfo copy the item and quantity to and from the save record.
 */
using UnityEngine;
using System.Collections.Generic;

public class DugItem : MonoBehaviour
{
	public Soil ParentSoil;
	public ItemType item;
    public int Quantity = 1;
	
	private bool flagForDeletion = false;
	
	List<HoleSensor> holeSensors = new List<HoleSensor>();
	
	public void LoadSaveInfo(DugItemSaveInfo info) {
        item = info.item;
        Quantity = info.Quantity;
    }

	public DugItemSaveInfo GetSaveInfo() {
        var info = new DugItemSaveInfo();
        info.item = item;
        info.Quantity = Quantity;
        return info;
    }
	
	// Use this for initialization
	void Awake () {
		if(gameObject.tag == tags.Untagged)
			gameObject.tag = tags.DugItem;
	}
	
	void Start() {
		Transform p = transform.parent;
		// Walks up the parent chain until a Soil is found or the root is passed. A ParentSoil
		// already set in the inspector skips the walk.
		while(ParentSoil == null && p != null) {
			ParentSoil = p.GetComponent<Soil>();
			p = p.parent;
		}
	}
	
	void OnTriggerEnter2D(Collider2D collider) {
		if(collider.gameObject.tag != tags.HoleSensor)
			return;
		
		holeSensors.Add(collider.gameObject.GetComponent<HoleSensor>());
	}
	
	void OnTriggerExit2D(Collider2D collider) {
		if(collider.gameObject.tag != tags.HoleSensor)
			return;
		
		holeSensors.Remove(collider.gameObject.GetComponent<HoleSensor>());
	}
	
	public ItemCollected Dig() {
		// The new tag no longer matches tags.DugItem, which Awake gives to untagged objects.
		gameObject.tag = tags.IgnoreDig;
		flagForDeletion = true;
		
		foreach(HoleSensor hole in holeSensors) {
			hole.RemoveDugItem(this);
		}
		
		var info = new ItemCollected(item, Quantity);
		return info;
	}
	
	void FixedUpdate() {
		// Deletion waits while any sensor is still listed. The flag is cleared first so the
		// destroy runs only once.
		if(flagForDeletion && holeSensors.Count == 0){
			flagForDeletion = false;
			gameObject.SetActive(false);
			GameObject.Destroy(this.gameObject);
		}
	}
}
