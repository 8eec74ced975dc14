using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A soil area (tag Soil): its type and priority for the sensors, what digging it needs, and the
/// items buried in it.
/// </summary>
public class Soil : MonoBehaviour {
	public SoilType soilType;
	public int Priority;
	public bool IgnoreForDig;
	public bool IgnoreForSound;
	public bool Undiggable;
	public string holePrefabPath = "Prefabs/Holes/DefaultHole";
	// Null means no item is needed to dig here.
	public ClassRequirement ClassRequirement;

	List<DugItem> dugItems = new List<DugItem>();

	public string GetHolePrefabPath(){
		return holePrefabPath;
	}

	public bool CanDig(){
		if(ClassRequirement == null) return true;
		GameManager gm = GameManager.Inst();
		foreach(InventorySlot slot in gm.Inventory.slots){
			if(slot.item == ItemType.Undefined) continue;
			InventoryItemInfo info = gm.InventoryItemAtlas.GetItemInfo(slot.item);
			if(info != null && info.Class == ClassRequirement.classType && info.ItemLevel >= ClassRequirement.level)
				return true;
		}
		return false;
	}

	public DugItem AddDugItem(ItemType item, int quantity, Vector3 position){
		GameObject go = new GameObject(item.ToString());
		go.transform.parent = transform;
		go.transform.position = position;
		CircleCollider2D coll = go.AddComponent<CircleCollider2D>();
		coll.radius = 0.1f;
		coll.isTrigger = true;
		DugItem dugItem = go.AddComponent<DugItem>();
		dugItem.item = item;
		dugItem.Quantity = quantity;
		dugItem.ParentSoil = this;
		dugItems.Add(dugItem);
		return dugItem;
	}

	// DugItem.Dig already tells the hole sensors and destroys its object later.
	public void RemoveDugItem(DugItem dugItem){
		dugItems.Remove(dugItem);
	}

	public SoilSaveInfo GetSaveInfo(){
		SoilSaveInfo info = new SoilSaveInfo();
		info.DugItems = new List<DugItemSaveInfo>();
		info.DugItemPositions = new List<Vector3>();
		foreach(DugItem d in dugItems){
			// Destroyed items compare equal to null.
			if(d == null) continue;
			info.DugItems.Add(d.GetSaveInfo());
			info.DugItemPositions.Add(d.transform.position);
		}
		return info;
	}

	// Replaces the items buried here with the saved ones.
	public void LoadSaveInfo(SoilSaveInfo info){
		foreach(DugItem d in dugItems){
			if(d != null) Destroy(d.gameObject);
		}
		dugItems.Clear();
		if(info == null || info.DugItems == null || info.DugItemPositions == null) return;
		for(int i = 0; i < info.DugItems.Count && i < info.DugItemPositions.Count; i++){
			AddDugItem(info.DugItems[i].item, info.DugItems[i].Quantity, info.DugItemPositions[i]);
		}
	}
}
