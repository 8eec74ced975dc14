/*
 * Holds item stacks in an ordered list of slots, starting with nine, plus a map from each item
 * type to the slot holding it. Adding fills the first empty slot or appends a new one. Removing a
 * whole stack empties its slot and walks that empty slot to the end, so filled slots stay packed
 * at the front. GameManager is told of each change before it is applied, and listeners get item
 * events plus a slot event for every slot whose contents moved.
 */
using UnityEngine;
using System.Collections.Generic;

public class Inventory{
	public List<InventorySlot> slots = new List<InventorySlot>();	
	/// <summary>
	/// Each held item type maps to exactly one slot; an empty slot has item Undefined and no entry
	/// here.
	/// </summary>
	public Dictionary<ItemType, InventorySlot> itemToSlot = new Dictionary<ItemType, InventorySlot>();
	
	public Inventory(){
		for(int i = 0; i < 9; i++){
			AddSlot();
		}
	}
	//----------------------------------------------------------------------------
	
	public event ItemChangeListener OnAddItem;
	public event ItemChangeListener OnRemoveItem;
	public event SlotChangedListener OnSlotChanged;
	//----------------------------------------------------------------------------

	public bool Has(ItemType item){
		return itemToSlot.ContainsKey(item);
	}
	//----------------------------------------------------------------------------
	
	public bool Has(ItemType item, int quantity){
		// True only when the item is held with at least the given quantity.
		return (Has(item) && itemToSlot[item].quantity >= quantity);
	}
	//----------------------------------------------------------------------------
	
	public void AddItem(ItemCollected itemCollected){
		AddItem(itemCollected.Item, itemCollected.Quantity);
	}
	//----------------------------------------------------------------------------
	
	public void AddItem(ItemType item, int quantity){
		// Zero or negative amounts are ignored before any notification goes out.
		if(quantity <= 0) return;
		GameManager.Inst().OnAddInventoryItem(item, quantity);
		bool isNew = false;
		if(!itemToSlot.ContainsKey(item)){
			bool added = false;
			// The first empty slot wins, so a freed slot near the front is reused before later
			// ones.
			for(int i = 0; i < slots.Count; i++){
				if(slots[i].item == ItemType.Undefined){
					slots[i].item = item;
					itemToSlot[item] = slots[i];
					added = true;
					break;
				}
			}
			if(!added){
				itemToSlot[item] = AddSlot();
				itemToSlot[item].item = item;
				// This matches the index AddSlot already assigned.
				itemToSlot[item].index = slots.Count - 1;
			}
			isNew = true;
		}
		
		itemToSlot[item].quantity += quantity;
		// isNew tells listeners whether the item had no slot before this call.
		if(OnAddItem != null) OnAddItem(item, quantity, isNew);
		if(OnSlotChanged != null) OnSlotChanged(itemToSlot[item]);
	}
	//----------------------------------------------------------------------------
	
	public void RemoveItem(ItemCollected itemCollected){
		RemoveItem(itemCollected.Item, itemCollected.Quantity);
	}
	//----------------------------------------------------------------------------
	
	public void RemoveItem(ItemType item, int quantity){
		if(quantity <= 0) return;
		if(!itemToSlot.ContainsKey(item)) return;
		GameManager.Inst().OnRemoveInventoryItem(item, quantity);	
		// Removing less than the stack only shrinks it. Removing the full stack or more empties
		// the slot, and OnRemoveItem still reports the requested quantity.
		if(itemToSlot[item].quantity > quantity){
			itemToSlot[item].quantity -= quantity;
			if(OnRemoveItem != null) OnRemoveItem(item, quantity, false);
			if(OnSlotChanged != null) OnSlotChanged(itemToSlot[item]);
			
		}else{
			itemToSlot[item].quantity -= quantity;
			int index = itemToSlot[item].index;
			itemToSlot[item].Clear();
			itemToSlot.Remove(item);
			// For example, removing B from slots [A,B,C,empty] swaps the emptied slot at index 1
			// with C, then with the empty slot, giving [A,C,empty,empty].
			ReorganizeSlots(index);
			if(OnRemoveItem != null) OnRemoveItem(item, quantity, true);
		}
	}
	//----------------------------------------------------------------------------
	
	private InventorySlot AddSlot(){
		InventorySlot slot = new InventorySlot();
		// The index is the slot's position in the list, set before the slot is added.
		slot.index = slots.Count;
		slots.Add(slot);
		return slot;
	}
	//----------------------------------------------------------------------------
	
	private void ReorganizeSlots(int index = 0){
		// Each step swaps the contents of neighbouring slots, moving the empty contents one place
		// toward the end.
		for(int i = index; i < slots.Count - 1; i++){
			SwapSlots(slots[i], slots[i + 1]);
			if(OnSlotChanged != null) OnSlotChanged(slots[i]);
		}
		if(OnSlotChanged != null) OnSlotChanged(slots[slots.Count - 1]);
	}
	//----------------------------------------------------------------------------
	
	public void SwapSlots(InventorySlot slot1, InventorySlot slot2){
		// Only contents are swapped; the slot objects and their index values stay in place, and
		// the map is re-pointed to wherever each item now lives.
		ItemType _item = slot1.item;
		int _quantity = slot1.quantity;
		
		slot1.item = slot2.item;
		slot1.quantity = slot2.quantity;
		
		slot2.item = _item;
		slot2.quantity = _quantity;
		
		if(slot1.item != ItemType.Undefined) itemToSlot[slot1.item] = slot1;
		if(slot2.item != ItemType.Undefined) itemToSlot[slot2.item] = slot2;
		
		if(OnSlotChanged != null) OnSlotChanged(slot1);
		if(OnSlotChanged != null) OnSlotChanged(slot2);
	}
}
