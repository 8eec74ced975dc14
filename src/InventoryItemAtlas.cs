/*
 * Stores display info per item type. An editor helper fills an item's labels and sprite from its
 * own object, and the atlas component looks up that info by item type.
 */
using UnityEngine;
using AdvancedInspector;

public class InventoryItem : MonoBehaviour{
	public InventoryItemInfo info;

	[Inspect]
	public void GenInfo(){
		if(info != null){
			// For example, an object named Rope gets "a Rope" and "Ropes".
			info.ItemLabel = "a " + gameObject.name;
			info.PluralLabel = gameObject.name + "s";
			// The sprite is copied only when the object has a SpriteRenderer.
			if(gameObject.GetComponent<SpriteRenderer>() != null)
				info.sprite = gameObject.GetComponent<SpriteRenderer>().sprite;
		}
	}
}

[System.Serializable]
public class InventoryItemInfo{
	public ItemClassType Class;
	public int ItemLevel;
	public Sprite sprite;
	public string ItemLabel = string.Empty;
	public string PluralLabel = string.Empty;
	public string description = string.Empty;
}

[System.Serializable]
public class ItemDictionary : UDictionary<ItemType, InventoryItemInfo> {}
public class InventoryItemAtlas: MonoBehaviour {
	public bool replaceInventory;
	public ItemDictionary ItemAtlas = new ItemDictionary();

	public InventoryItemInfo GetItemInfo(ItemType item){
		// A missing item logs an error and returns null, so callers must handle null.
		if(!ItemAtlas.ContainsKey(item)){
			Debug.LogError(item + " Item not in Atlas!");
			return null;
		}
		return ItemAtlas[item];
	}
}
