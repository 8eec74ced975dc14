/*
 * Holds one inventory position's item and count; Clear empties it to Undefined.
 */
using UnityEngine;

public class InventorySlot {
	public int index;
    public ItemType item = ItemType.Undefined;
    public int quantity;
    public void Clear() {
        item = ItemType.Undefined;
        quantity = 0;
    }
}
