/*
 * Drives one inventory slot in the UI by mirroring an entry of the shared InventoryController item
 * array into its icon and count text, and by turning pointer input into selection, swap and
 * quick-info actions. A first click marks this slot's item as the dragged item and lights the
 * matching equipment slot. The next click on any slot swaps the two entries. If an equipment item
 * was chosen instead, a click returns it to the bag through AddItem and empties that equipment
 * slot. Holding the pointer down shows the item description after a short delay, and releasing it
 * hides the description.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class SlotScript : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler
{
    public Item item;
    /// <summary>
    /// Index of this slot in the inventory's Item and Slots arrays; the swap and refresh code
    /// indexes both with it.
    /// </summary>
    public int slotNumber;
    public int slotId;
	public Image itemImage;
    public Image slotsprite;
	public string activeslot = "active_icon_field";
	public string inactiveslot = "inactive_icon_field";
    private RectTransform localForm;
    private Image itemDur;
    public float currDur;
	private InventoryController inventory;
	private string noneimage = "UIMask";
    private int slotsize = 20;
    Text itemAmo;



    /// <summary>
    /// Child order is required: child 0 holds the icon, child 1 the count text and child 2's first
    /// child the durability image. item must already be set here, because its durability is copied.
    /// </summary>
    void Start()
	{
        slotsprite = GetComponent<Image>();
        itemAmo = gameObject.transform.GetChild(1).GetComponent<Text>();
        inventory = GameObject.FindGameObjectWithTag("Inventory").GetComponent<InventoryController>();
        itemImage = gameObject.transform.GetChild(0).GetComponent<Image>();
        itemDur = gameObject.transform.GetChild(2).transform.GetChild(0).GetComponent<Image>();
        currDur = item.itemDur;
        localForm = gameObject.GetComponent<RectTransform>();
    }

    void Update()
    {
        // The count shows only for stacks above one, so a single item shows just its icon.
        if (item.itemValue > 1)
        {
            itemAmo.enabled = true;
            itemAmo.text = item.itemValue.ToString();
        }
        else itemAmo.enabled = false;

        // This reads the shared array, not this slot's own item, so the icon hides as soon as the
        // stored entry is emptied. Only UpdateInventory or StartInventoryUpdate turn it back on.
        if (inventory.Item[slotNumber].itemValue < 1)
        {
            itemImage.enabled = false;
        }

    }

    public void OnPointerDown(PointerEventData Data)
    {

        // Empty slots (itemValue 0) open no info.
        if (item.itemValue != 0)
        {
            inventory.infoActive = true;
            foreach (GameObject slot in inventory.equipSlots)
                slot.GetComponent<Image>().sprite = Resources.Load<Sprite>(inventory.inactiveslot);
            if (inventory.infoActive == true)
            {
                inventory.fastInfo.text = item.itemDesc;
                // Places the info panel left of this slot by half the panel's width, at the slot's
                // height. For example, a 200-wide panel and a slot at x 500 put it at x 400.
                inventory.fastInfoField.GetComponent<RectTransform>().position = new Vector2(localForm.position.x - inventory.fastInfoField.GetComponent<RectTransform>().sizeDelta.x / 2, localForm.position.y);
                // The coroutine opens the panel only if the press is still held after the delay,
                // because OnPointerUp clears infoActive.
                StartCoroutine(OpenInfo());
            }
        }
    }

    public void OnPointerUp(PointerEventData Data)
    {
        inventory.infoActive = false;

        // Moves the panel back to its parent's origin and hides its canvas.
        inventory.fastInfoField.GetComponent<RectTransform>().localPosition = new Vector2(0, 0);
        closeInfo(0);
    }

    public void OnPointerClick(PointerEventData Data)
	{
        // selecteditem flips on every click: true means this click starts a selection, false means
        // it completes one.
        inventory.selecteditem = !inventory.selecteditem;
        if (inventory.selecteditem)
        {
            if (inventory.equipItemSelected)
            {
                // An equipped item was chosen. It goes back to the bag by id, and the equipment
                // slot holding that id is emptied but keeps the item type, so the slot still takes
                // that category.
                inventory.AddItem(inventory.dragItem.itemId);
                foreach (GameObject equip in inventory.equipSlots)
                {
                    var com = equip.GetComponent<EquipController>();
                    if (com.item.itemId == inventory.dragItem.itemId)
                    {
                        com.itemImage.enabled = false;
                        equip.GetComponent<Image>().color = inventory.inactive_color;
                        com.item = new Item();
                        com.item.itemType = inventory.dragItem.itemType;
                        inventory.dragItem = new Item();
                        break;
                    }
                }
                inventory.equipItemSelected = false;
                // Flips selecteditem back to false, so the next click starts a new selection
                // instead of swapping.
                inventory.selecteditem = !inventory.selecteditem;
            }
            else if (inventory.Slots[slotNumber].GetComponent<SlotScript>().item.itemValue != 0)
            {
                // Only a non-empty slot can be picked. Its frame turns active, and its index and
                // item are remembered for the swap.
                slotsprite.sprite = Resources.Load<Sprite>(inventory.activeslot);
                inventory.selecteditemId = slotNumber;
                inventory.dragItem = item;
                // Each item type maps to its equipment slot index (Weapon 0 up to Amo 7), which is
                // then highlighted. A type with no case leaves armorSlotSelection at its previous
                // value.
                switch (item.itemType)
                {
                    case Item.ItemType.Weapon:
                        inventory.armorSlotSelection = 0;
                        ItemSwitchProperties();
                        break;
                    case Item.ItemType.OffHand:
                        inventory.armorSlotSelection = 1;
                        ItemSwitchProperties();
                        break;
                    case Item.ItemType.Chest:
                        inventory.armorSlotSelection = 2;
                        ItemSwitchProperties();
                        break;
                    case Item.ItemType.Legs:
                        inventory.armorSlotSelection = 3;
                        ItemSwitchProperties();
                        break;
                    case Item.ItemType.Arms:
                        inventory.armorSlotSelection = 4;
                        ItemSwitchProperties();
                        break;
                    case Item.ItemType.Shoes:
                        inventory.armorSlotSelection = 5;
                        ItemSwitchProperties();
                        break;
                    case Item.ItemType.Head:
                        inventory.armorSlotSelection = 6;
                        ItemSwitchProperties();
                        break;
                    case Item.ItemType.Amo:
                        inventory.armorSlotSelection = 7;
                        ItemSwitchProperties();
                        break;
                }
             
            }
            else
            {
                // Clicking an empty slot undoes the toggle, so nothing stays selected.
                inventory.selecteditem = !inventory.selecteditem;
            }
        }
        else
        {
            // This is a swap. The source is cleared, this slot takes the dragged item, then the
            // source takes this slot's old item. The sprite is copied before the next line overwrites
            // it.
            inventory.Item[inventory.selecteditemId] = new Item();
            inventory.Slots[inventory.selecteditemId].GetComponent<Image>().sprite = Resources.Load<Sprite>(inventory.inactiveslot);
            inventory.Item[slotNumber] = inventory.dragItem;
            inventory.Item[inventory.selecteditemId] = item;
            // item is still this slot's old item here, because only the array has been written so
            // far.
            inventory.Slots[inventory.selecteditemId].GetComponent<SlotScript>().item = item;
            inventory.Slots[inventory.selecteditemId].GetComponent<SlotScript>().itemImage.sprite = itemImage.sprite;          
            itemImage.sprite = inventory.dragItem.itemIcon;
            // Reloads this slot from the array, which now holds the dragged item, and sets icon
            // visibility on both slots.
            UpdateInventory();
            inventory.dragItem = new Item();
            // The equipment slot lit at selection goes back to the inactive sprite and color.
            inventory.equipSlots[inventory.armorSlotSelection].GetComponent<Image>().sprite = Resources.Load<Sprite>(inventory.inactiveslot);
            inventory.equipSlots[inventory.armorSlotSelection].GetComponent<Image>().color = inventory.inactive_color;
        }
    }
    


    private IEnumerator OpenInfo()
    {
        // After 0.4 s the info opens only if the inventory UI is still open and the press has not
        // ended.
        yield return new WaitForSeconds(0.4f);
        if (inventory.UIOpen == true & inventory.infoActive == true)
        {
            inventory.fastInfoField.GetComponent<Canvas>().enabled = true;
            inventory.infoActive = false;
            // Stops pending coroutines on every slot, this one included, so no other slot's
            // delayed open fires afterwards.
            foreach (var gobject in inventory.Slots)
                gobject.GetComponent<SlotScript>().StopAllCoroutines();
        }
    }

    private IEnumerator SelectCancel()
    {
        // After 2 s this clears the selection and resets this slot's frame.
        yield return new WaitForSeconds(2f);
        inventory.selecteditem = false;
        slotsprite.sprite = Resources.Load<Sprite>(inventory.inactiveslot);
    }


    /// <summary>
    /// Highlights the equipment slot at armorSlotSelection with the active sprite and color;
    /// OnPointerClick sets that index before calling it.
    /// </summary>
    public void ItemSwitchProperties()
    {
        inventory.equipSlots[inventory.armorSlotSelection].GetComponent<Image>().sprite = Resources.Load<Sprite>(inventory.activeslot);
        inventory.equipSlots[inventory.armorSlotSelection].GetComponent<Image>().color = inventory.active_color;
    }

	public void closeInfo(float time)
	{
		inventory.fastInfoField.GetComponent<Canvas>().enabled = false;
	}



	/// <summary>
	/// Syncs this slot from the shared array: a non-empty entry becomes this slot's item and icon,
	/// and an empty one hides the icon. Both branches hide the count, and Update shows it again
	/// next frame for stacks above one.
	/// </summary>
	public void UpdateInventory()
	{
		if (inventory.Item[slotNumber].itemValue != 0)
        {
            itemAmo.enabled = false;
			item = inventory.Item[slotNumber];
			itemImage.enabled = true;
			itemImage.sprite = inventory.Item[slotNumber].itemIcon;
		}
		else {
            itemAmo.enabled = false;
			itemImage.enabled = false;
		}

		// Also sets icon visibility on the slot at selecteditemId, the other side of the last
		// swap.
		if (inventory.Slots[inventory.selecteditemId].GetComponent<SlotScript>().item.itemValue == 0) inventory.Slots[inventory.selecteditemId].GetComponent<SlotScript> ().itemImage.enabled = false;
		else inventory.Slots[inventory.selecteditemId].GetComponent<SlotScript> ().itemImage.enabled = true;

	}


	public void StartInventoryUpdate()
	{
		// Unlike UpdateInventory, this shows the icon without checking the entry, so an empty
		// entry shows briefly until Update hides it.
		item = inventory.Item[slotNumber];
		itemImage.enabled = true;
		itemImage.sprite = inventory.Item[slotNumber].itemIcon;
	}

	public void MoveBack ()
	{
		// Writes the dragged item back into the array at slot_FromID; no slot visuals are
		// refreshed.
		inventory.Item [inventory.slot_FromID] = inventory.dragItem;
	}
}
