/*
 * Shows a tabbed inventory grid whose slots are fixed UI buttons, backed by one flat array of item
 * records holding every tab's data. The record shown in a slot is at currentTab × slotCount +
 * slotIndex; RefreshInventory copies the current tab's records into the slot text and icons, then
 * updates the description panel and tab arrows. Outside code fills records through the
 * IGUIInventory methods by absolute index, and each of those calls ends in a refresh. While the
 * menu is open and a slot holds UI selection, Update reads the player's inventory and tab buttons
 * and follows selection changes with a tweened selector.
 */
using UnityEngine;
using GUIItem;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class InventoryGUI : ToggleableGUIMenu, IGUIInventory
{
    [SerializeField]
    private GameObject selectorObject;

    [SerializeField]
    private GameObject[] inventorySlots;

    [SerializeField]
    private Text tabNumText;

    [SerializeField]
    private GameObject leftTab;

    [SerializeField]
    private GameObject rightTab;

    [SerializeField]
    private Image descriptionImage;

    [SerializeField]
    private Text descriptionName;

    [SerializeField]
    private Text descriptionText;

    [SerializeField]
    private GameObject MobilePanel;

    const int maxTabs = 5;

    private int _currentTab;

    private GUIItem.InventoryItem[] internalInventory;

    private int currentSelection;

    // Update is called once per frame
    void Update ()
    {
        // Input is handled only while one of the slot buttons holds EventSystem selection, so
        // presses made while another control is selected are ignored.
        if (MenuActive && FocusedOnInventory())
        {
            var playerMoves = PlayerControl.Instance.playerMoves;
            var currentSelectedGameObject = EventSystem.current.currentSelectedGameObject;
            if (playerMoves.Inventory.WasPressed)
            {
                SetActive(false);
            }
            else
            {
                if (playerMoves.TabLeft.WasPressed)
                {
                    OnTabLeft();
                }
                else if (playerMoves.TabRight.WasPressed)
                {
                    OnTabRight();
                }

                if (currentSelectedGameObject != null)
                {
                    // Navigation moves EventSystem selection without a click, so this comparison
                    // is what syncs currentSelection, the selector and the description panel to
                    // the newly selected slot.
                    if (inventorySlots[currentSelection] != currentSelectedGameObject)
                    {
                        OnSlotSelect(currentSelectedGameObject);
                    }
                }
            }
        }
    }

    private bool FocusedOnInventory()
    {
        // Linear scan; it returns false when nothing is selected, because null matches no slot.
        for (int i = 0; i < inventorySlots.Length; i++)
        {
            if(EventSystem.current.currentSelectedGameObject == inventorySlots[i])
            {
                return true;
            }
        }
        return false;
    }

    public override void Init(GameSettings gameSettings)
    {
        for (int i = 0; i < inventorySlots.Length; i++)
        {
            // Need to pass a copy to avoid any closure issues with the enumerator
            int copy = i;
            inventorySlots[i].GetComponent<Button>().onClick.AddListener(() => {
                OnSlotSelect(inventorySlots[copy]);
            });
        }

        // One record per slot per tab; with 10 slot buttons this gives 50 records, tab 2 covering
        // indexes 20 to 29.
        internalInventory = new GUIItem.InventoryItem[inventorySlots.Length * maxTabs];

        for (int i = 0; i < internalInventory.Length; i++)
        {
            // Each record gets an empty name, which AdditemNextFree treats as a free entry.
            internalInventory[i] = new GUIItem.InventoryItem(string.Empty, string.Empty, string.Empty, null);
        }

        RefreshInventory();
    }

    protected override void DisplayMenu()
    {
        // Player controls are locked before the menu appears, and HideMenu unlocks them.
        GameManager.Inst().Player.LockControls();
        RefreshInventory();
        this.gameObject.SetActive(true);
    }

    protected override void HideMenu()
    {
        this.gameObject.SetActive(false);
        // Removes any selector tween still running, then places the selector directly on the
        // selected slot so it is already in place when the menu reopens.
        Destroy(selectorObject.GetComponent<DialogueriTween>());
        selectorObject.transform.position = inventorySlots[currentSelection].transform.position;
        GameManager.Inst().Player.UnlockControls();
        RefreshInventory();
    }

    public override void SetActiveMobileImplementation(bool isActive)
    {
        MobilePanel.SetActive(isActive);
    }

    public override void SetFocus()
    {
        // Only when the menu has an initially selected object configured. Both branches end up
        // selecting the slot at currentSelection, so focus returns to the last selected slot
        // rather than always to the configured one.
        if(InitiallySelectedGameObject)
        {
            if (InitiallySelectedGameObject != inventorySlots[currentSelection])
            {
                EventSystem.current.SetSelectedGameObject(inventorySlots[currentSelection]);
            }
            else
            {
                EventSystem.current.SetSelectedGameObject(InitiallySelectedGameObject);
            }
        }


    }

    private void SetImageAtIndex(int index, Sprite image)
    {
        // The index is absolute across all tabs, not relative to the visible tab.
        Debug.Log(image);
        internalInventory[index].image = image;
        RefreshInventory();
    }

    private void SetQuantityAtIndex(int index, string newQuantity)
    {
        internalInventory[index].quantity = newQuantity;
        RefreshInventory();
    }

    private void SetQuantityAtTabIndex(int tab, int index, string newQuantity)
    {
        // Converts tab and slot to an absolute index; with 10 slots, tab 1 slot 4 writes record
        // 14.
        internalInventory[tab * inventorySlots.Length + index].quantity = newQuantity;
        RefreshInventory();
    }

    private void AdditemAtIndex(int index, string quantity, string name, string description, Sprite image)
    {
        // Indexes at or beyond slotCount × maxTabs are ignored and leave the records unchanged.
        if (index < (maxTabs * inventorySlots.Length))
        {
            internalInventory[index].quantity = quantity;
            internalInventory[index].name = name;
            internalInventory[index].description = description;
            internalInventory[index].image = image;
            RefreshInventory();
        }
        else
        {
            return;
        }
    }

    private void AdditemAtTabIndex(int tab, int index, string quantity, string name, string description, Sprite image)
    {
        // The bound applies to the combined index, so a slot index larger than slotCount is
        // accepted while the sum stays below capacity: with 10 slots, tab 0 index 15 writes record
        // 15 on tab 1.
        if ((tab * inventorySlots.Length + index) < (maxTabs * inventorySlots.Length))
        {
            internalInventory[tab * inventorySlots.Length + index].quantity = quantity;
            internalInventory[tab * inventorySlots.Length + index].name = name;
            internalInventory[tab * inventorySlots.Length + index].description = description;
            internalInventory[tab * inventorySlots.Length + index].image = image;
            RefreshInventory();
        }
        else
        {
            return;
        }
    }

    // Returns true if successful, false if inventory is full.
    private bool AdditemNextFree(string quantity, string name, string description, Sprite image)
    {
        bool success = false;
        for (int i = 0; i < internalInventory.Length; i++)
        {
            // Records are scanned in order, so tab 0 fills first, and the first record with an
            // empty name gets the item. If no name is empty the method returns false and nothing
            // changes.
            if (internalInventory[i].name == string.Empty)
            {
                internalInventory[i].quantity = quantity;
                internalInventory[i].name = name;
                internalInventory[i].description = description;
                internalInventory[i].image = image;
                RefreshInventory();
                return success = true;
            }
        }
        return success;
    }

    /// <summary>
    /// Clears the record to the same empty state Init creates, which marks it free for
    /// AdditemNextFree. The display is not refreshed here, so the change appears at the next
    /// RefreshInventory.
    /// </summary>
    private void RemoveItemAtIndex(int index)
    {
        if (index < (maxTabs * inventorySlots.Length))
        {
            internalInventory[index].quantity = string.Empty;
            internalInventory[index].name = string.Empty;
            internalInventory[index].description = string.Empty;
            internalInventory[index].image = null;
        }
        else
        {
            return;
        }
    }

    private void RemoveAtTabIndex(int tab, int index)
    {
        if ((tab * inventorySlots.Length + index) < (maxTabs * inventorySlots.Length))
        {
            internalInventory[tab * inventorySlots.Length + index].quantity = string.Empty;
            internalInventory[tab * inventorySlots.Length + index].name = string.Empty;
            internalInventory[tab * inventorySlots.Length + index].description = string.Empty;
            internalInventory[tab * inventorySlots.Length + index].image = null;
        }
        else
        {
            return;
        }
    }

    private void RefreshInventory()
    {
        for (int i = 0; i < inventorySlots.Length; i++)
        {
            // Each slot's first Text child gets the quantity string; ChangeQuantityText stores
            // quantities of 1 or less as empty, so single items show no number.
            inventorySlots[i].GetComponentInChildren<Text>().text = internalInventory[_currentTab * inventorySlots.Length + i].quantity.ToString();
        }

        for (int i = 0; i < inventorySlots.Length; i++)
        {
            // The icon Image must be the slot's first child, since GetChild(0) is read directly.
            var child = inventorySlots[i].transform.GetChild(0);
            Image childImage = child.GetComponent<Image>();
            childImage.sprite = internalInventory[_currentTab * inventorySlots.Length + i].image;

            // An Image with no sprite renders as a plain rectangle, so the icon is hidden for
            // empty records and shown again when a sprite is set.
            if (childImage == null || childImage.sprite == null)
            {
                childImage.enabled = false;
            }
            else
            {
                childImage.enabled = true;
            }
        }

        RefreshDescriptionPanel();
        
        // The arrow for a direction that cannot move further is greyed: the right arrow on the
        // last tab (index 4), the left arrow on tab 0.
        if(_currentTab == maxTabs - 1)
        {
            rightTab.GetComponent<Image>().color = Color.grey;
        }
        else
        {
            rightTab.GetComponent<Image>().color = Color.white;
        }

        if(_currentTab == 0)
        {
            leftTab.GetComponent<Image>().color = Color.grey;
        }
        else
        {
            leftTab.GetComponent<Image>().color = Color.white;
        }

        // Tabs are 0-based internally but numbered from 1 on screen.
        tabNumText.text = (_currentTab + 1).ToString();
    }

    private void RefreshDescriptionPanel()
    {
        // Selection is a slot position, so the panel shows whatever record sits in that slot on
        // the current tab, and changing tabs changes the described item.
        int dataIndex = _currentTab * inventorySlots.Length + currentSelection;
        descriptionImage.sprite = internalInventory[dataIndex].image;
        descriptionName.text    = internalInventory[dataIndex].name;
        descriptionText.text    = internalInventory[dataIndex].description;

        // Hides the large image when the record has no sprite, as with the slot icons.
        if (descriptionImage == null || descriptionImage.sprite == null)
        {
            descriptionImage.enabled = false;
        }
        else
        {
            descriptionImage.enabled = true;
        }
    }


    // MONOMETHOD
    public void OnTabLeft()
    {
        // Clamped at tab 0: a press there returns without refreshing.
        if (_currentTab > 0)
        {
            _currentTab--;
        }
        else
        {
            return;
        }

        RefreshInventory();
        RefreshDescriptionPanel();
    }

    // MONOMETHOD
    public void OnTabRight()
    {
        // Clamped at the last tab (maxTabs − 1 = 4).
        if (_currentTab < maxTabs - 1)
        {
            _currentTab++;
        }
        else
        {
            return;
        }

        RefreshInventory();
        RefreshDescriptionPanel();
    }

    // MONOMETHOD
    public void OnSlotSelect(GameObject slot)
    {
        if (slot != null)
        {
            // Slot objects must be named with their array index, for example "0" to "9"; a name
            // that is not a number makes Convert.ToInt32 throw.
            currentSelection = System.Convert.ToInt32(slot.name);
            // The selector moves to the slot before the panel refresh, and the panel reads
            // currentSelection set on the line before.
            TweenToSelection(currentSelection);
            RefreshDescriptionPanel();
        }
    }

    public void OnMobileBack()
    {
        GameManager.Inst().Player.DisplayInventory();
    }

    // Call this from the outside to clear displayed inventory
    public void ClearAll()
    {
        // Records are reset in place, with no refresh, so the slots keep showing old data until
        // the next RefreshInventory, for example when the menu is opened.
        if (internalInventory != null)
        {
            for (int i = 0; i < internalInventory.Length; i++)
            {
                internalInventory[i].Clear();
            }
        }
    }

    // IGUIINVENTORY
    public void ChangeQuantityText(int index, int quantity)
    {
        // For example, quantity 5 shows "5", while 1, 0 or a negative number shows nothing.
        if (quantity > 1)
        {
            SetQuantityAtIndex(index, quantity.ToString());
        }
        else
        {
            SetQuantityAtIndex(index, string.Empty);
        }
    }

    // IGUIINVENTORY
    public void ChangeImage(int index, Sprite image)
    {
        SetImageAtIndex(index, image);
    }

    // IGUIINVENTORY
    public void UpdateItem(int index, string name, int quantity, string description, Sprite image)
    {
        // Name, description and image are written without a refresh; ChangeQuantityText runs last,
        // and its refresh shows all four changes at once.
        internalInventory[index].name = name;
        internalInventory[index].description = description;
        internalInventory[index].image = image;
        ChangeQuantityText(index, quantity);
    }

    private void TweenToSelection(int selection)
    {
        // The selector glides to the slot over 0.4 seconds; HideMenu removes this tween if the
        // menu closes while it is running.
        DialogueriTween.MoveTo(selectorObject, inventorySlots[selection].transform.position, 0.4f);
    }
}

namespace GUIItem
{
    /// <summary>
    /// Item record kept as display strings plus a sprite; an empty name means the entry is free.
    /// </summary>
    public class InventoryItem
    {
        public string   quantity;
        public string   name;
        public string   description;
        public Sprite   image;

        public InventoryItem(string quantity, string name, string description, Sprite image)
        {
            this.quantity       = quantity;
            this.name           = name;
            this.description    = description;
            this.image          = image;
        }

        /// <summary>
        /// Resets to the same empty state used when the inventory is created, so a cleared entry
        /// counts as free.
        /// </summary>
        public void Clear()
        {
            quantity    = string.Empty;
            name        = string.Empty;
            description = string.Empty;
            image       = null;
        }
    }
}
