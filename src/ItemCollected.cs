/// <summary>
/// Pairs an item type with a quantity, such as a dig's yield.
/// </summary>
public class ItemCollected
{
    public ItemType Item;
    public int Quantity;

    public ItemCollected (ItemType item, int quantity) {
        Item = item;
        Quantity = quantity;
    }
}
