/*
 * Deletes the currently carried item when this element is clicked, whether it came from an
 * inventory slot or an equipment slot, and clears the shortcut slot it was bound to.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class ItemDestroy : MonoBehaviour , IPointerClickHandler {

	private InventoryController troller;


	void Start()
	{
		troller = GameObject.FindGameObjectWithTag ("Inventory").GetComponent<InventoryController>();
	}

	// Update is called once per frame
	void Update () {
	
	}

	public void OnPointerClick(PointerEventData Data)
	{


		// Ids 0 and 4, axe and pick, are never destroyed; an empty carried item also has id 0, so
		// then nothing happens.
		if((troller.selecteditem || troller.equipItemSelected) && troller.dragItem.itemId != 0 && troller.dragItem.itemId != 4)
		{
            // itemFastId is 1-based, so 0 means unbound and shortcut n sits at fastSlots[n - 1].
            if (troller.dragItem.itemFastId > 0){
                troller.fastSlots[troller.dragItem.itemFastId -1].GetComponent<ShortcutMenu>().itemImage.enabled = false;
                troller.fastSlots[troller.dragItem.itemFastId -1].GetComponent<ShortcutMenu>().item = new Item();
                troller.fastSlots[troller.dragItem.itemFastId -1].GetComponent<ShortcutMenu>().actImage.sprite = Resources.Load<Sprite>(troller.inactiveslot);

            }

			if(troller.equipItemSelected)
			{
				foreach(GameObject equipSlot in troller.equipSlots)
				{
					// The first equip slot holding the carried id is cleared; its new Item keeps
					// the carried item's type, so the slot still accepts that type.
					if (equipSlot.GetComponent<EquipController> ().item.itemId == troller.dragItem.itemId) {
						equipSlot.GetComponent<Image> ().sprite = Resources.Load<Sprite> (troller.inactiveslot);
						equipSlot.GetComponent<Image> ().color = troller.inactive_color;
						equipSlot.GetComponent<EquipController>().itemImage.enabled = false;
						equipSlot.GetComponent<EquipController>().item = new Item();
						equipSlot.GetComponent<EquipController>().item.itemType = troller.dragItem.itemType;
						troller.dragItem = new Item ();
						break;
					}
				}
				troller.equipItemSelected = false;
			}
			if(troller.selecteditem)
			{
				// One new Item is shared by the slot script, the carried item and the Item list
				// entry.
				troller.Slots[troller.selecteditemId].GetComponent<SlotScript>().item = troller.dragItem = troller.Item[troller.selecteditemId] = new Item();

				troller.Slots[troller.selecteditemId].GetComponent<Image>().sprite = Resources.Load<Sprite>(troller.inactiveslot);
				troller.Slots[troller.selecteditemId].transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>(troller.inactiveslot);

				troller.selecteditem = false;
			}
		


		}
}
}
