/*
 * Handles clicks on one equipment slot, working against the shared InventoryController. When an
 * item is carried from an inventory slot (dragItem with selecteditem and selecteditemId), the
 * click either equips it here, sending this slot's previous item back to that inventory slot, or
 * consumes it. When nothing is carried, the click picks this slot's item up as the new carried
 * item. Each slot looks up the weapon and offhand slots as equipSlots 0 and 1, so a two-handed
 * weapon can push the offhand back into the inventory and the reverse. After equipping, shared
 * flags and ids on the inventory are refreshed.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class EquipController : MonoBehaviour, IPointerClickHandler {

	public InventoryController troller; 
	private SlotScript invTroller;
	public PlayerController playTroller;
    private EquipController equipWeapon;
    private EquipController equipOffhand;
    public ItemDatabase database;

	public Item item;
	private bool empty;
	private bool isExisted;
	private bool letsMove;

	public Image itemImage;
	public Image actImage;

	private Text itemAmo;


	void Start()
	{

		troller = GameObject.FindGameObjectWithTag ("Inventory").GetComponent<InventoryController>();

		itemImage = gameObject.transform.GetChild(0).GetComponent<Image>();
		actImage = GetComponent<Image>();

		equipWeapon = troller.equipSlots[0].GetComponent<EquipController>();
		equipOffhand = troller.equipSlots [1].GetComponent<EquipController>();

		database = GameObject.FindGameObjectWithTag("ItemDatabase").GetComponent<ItemDatabase>();

	}

	// Update is called once per frame
	void Update () {

			// An item value below 1 marks the slot as empty, so only the icon is hidden and the
			// sprite stays set.
			if(item.itemValue < 1)
			{
				itemImage.enabled = false;
			}
			else
			{
				itemImage.enabled = true;
			}
	
	}

	public void OnPointerClick(PointerEventData Data)
	{


		// weaponType is only written when a weapon is carried, so for any other item
		// WeaponTypeCheck below sees the id of the last weapon carried.
		if(troller.dragItem.itemType == Item.ItemType.Weapon)
		{
			troller.weaponType = troller.dragItem.itemId;
			troller.isWeaponDrag = true;
		}
		else
		{
			troller.isWeaponDrag = false;
		}

		if(troller.dragItem.itemType == Item.ItemType.OffHand)
		{
			troller.isOffhandDrag = true;
		}
		else
		{
			troller.isOffhandDrag = false;
		}




		WeaponTypeCheck();

		// These occupancy flags are taken before the swap below, so they describe both hand slots
		// as they were before this click.
		if(equipWeapon.item.itemValue != 0)
		{
			troller.isWeaponEquip = true;
		}
		else
		{
			troller.isWeaponEquip = false;
		}

		if(equipOffhand.item.itemValue != 0)
		{
			troller.isOffhandEquip = true;
		}
		else
		{
			troller.isOffhandEquip = false;
		}

		// Equipping needs a carried inventory item whose type equals the type this slot holds;
		// InventoryController sets each slot's type in its Start, and emptied slots keep it.
		if(troller.selecteditem && item.itemType == troller.dragItem.itemType)
			{
			// Items 5 and 22 are the meats, typed Head in ItemDatabase, so they get here only on
			// the Head slot, where the else branch consumes them instead of equipping.
			if(troller.dragItem.itemId != 5 && troller.dragItem.itemId != 22)
				{

					// Swap: an occupied slot's item goes back into the inventory slot the carried
					// item came from, as the same Item object; an empty slot leaves that inventory
					// slot cleared.
					if(item.itemValue != 0 )
					{
						troller.Item[troller.selecteditemId] = item;
				troller.Slots[troller.selecteditemId].GetComponent<SlotScript>().item = item;
				troller.Slots[troller.selecteditemId].transform.GetChild(0).GetComponent<Image>().sprite = itemImage.sprite;
				}
				else
				{
					troller.Item[troller.selecteditemId] = new Item();
					troller.Slots[troller.selecteditemId].GetComponent<SlotScript>().item = new Item();
					troller.Slots[troller.selecteditemId].GetComponent<SlotScript>().itemImage.enabled = false;
				}
				item = troller.dragItem;
				if(item.itemId == 18)
				{
					troller.isTorchEquipped = true;
				}
				else
				{
					troller.isTorchEquipped = false;
					// itemTypeId 9 covers the bonfire and the building parts in ItemDatabase.
					if(item.itemTypeId == 9)
					{
						playTroller.TakeBuildingEvent();
					}
				}

				itemImage.sprite = troller.dragItem.itemIcon;
				actImage.sprite = Resources.Load<Sprite>(troller.inactiveslot);
                actImage.color = troller.inactive_color;
				troller.dragItem = new Item();
				troller.Slots[troller.selecteditemId].GetComponent<Image>().sprite = Resources.Load<Sprite>(troller.inactiveslot);

                // Runs after item is replaced because it reads the hand slots and the drag flags
                // set above; TakeEvent then reads the weapon slot in its final state.
                AddItemToInventory();
                TakeEvent();

                itemImage.enabled = true;


                troller.takeWeapon = false;
				troller.selecteditem = false;

		}
		else
		{
				actImage.sprite = Resources.Load<Sprite>(troller.inactiveslot);
                actImage.color = troller.inactive_color;
				troller.Slots[troller.selecteditemId].GetComponent<Image>().sprite = Resources.Load<Sprite>(troller.inactiveslot);
			// Eating adds itemPower to both hunger and health, e.g. 80 for grilled meat and 20 for
			// raw meat, then empties the inventory slot.
			playTroller.currHungry += troller.dragItem.itemPower;
			playTroller.currHp += troller.dragItem.itemPower;
			troller.dragItem = new Item();
			troller.Item[troller.selecteditemId] = new Item();
			troller.Slots[troller.selecteditemId].GetComponent<SlotScript>().item =new Item();
			troller.Slots[troller.selecteditemId].GetComponent<SlotScript>().itemImage.enabled = false;



				troller.selecteditem = false;


		}



		}
		else if(item.itemValue != 0)
		{
			// Nothing carried from the inventory: this slot's item becomes the carried item by
			// reference, and only this slot is highlighted. ItemDestroy reads equipItemSelected to
			// remove it.
			troller.equipItemSelected = true;
			troller.dragItem = item;
			foreach(GameObject equipSlot in troller.equipSlots)
			{
				equipSlot.GetComponent<Image>().sprite = Resources.Load<Sprite>(troller.inactiveslot);
                equipSlot.GetComponent<Image>().color = troller.inactive_color;
			}
			gameObject.GetComponent<Image>().sprite = Resources.Load<Sprite>(troller.activeslot);
            gameObject.GetComponent<Image>().color = troller.active_color;

		}


	}

    public void AddItemToInventory()
    {

        // Only the two-handed state frees a hand: carrying a weapon sends any offhand back,
        // carrying an offhand sends any weapon back. The returned item is rebuilt from the
        // database by id; isWeaponAdded or isOffhandAdded lets addItemAtEmptySlot copy its
        // fast-slot id before this slot is cleared.
        if (troller.isTwoHanded == true)
        {
            troller.isAddItemFromEquip = true;
            if (troller.isWeaponDrag == true && equipOffhand.item.itemValue != 0)
            {
                troller.isWeaponAdded = true;
                Debug.Log("offhand added");
                troller.AddItem(equipOffhand.item.itemId);
                equipOffhand.item = new Item();
                equipOffhand.itemImage.enabled = false;
                // The fresh Item has type None, so the slot type is restored for later type
                // matches.
                equipOffhand.item.itemType = Item.ItemType.OffHand;
                troller.isWeaponAdded = false;
            }
            if (troller.isOffhandDrag == true && equipWeapon.item.itemValue != 0)
            {
                troller.isOffhandAdded = true;
                Debug.Log("weapon added");
                troller.AddItem(equipWeapon.item.itemId);
                equipWeapon.item = new Item();
                equipWeapon.itemImage.enabled = false;
                equipWeapon.item.itemType = Item.ItemType.Weapon;
                troller.isOffhandAdded = false;
            }
            troller.isAddItemFromEquip = false;
        }
    }

    public void WeaponTypeCheck()
	{
		// Ids 9 and 11 to 15 are the bows, crossbows and spears, dragon ones included; swords, axe
		// and pick stay one-handed.
		if(troller.weaponType == 9 ||troller.weaponType == 11 ||troller.weaponType == 12 ||troller.weaponType == 13 ||troller.weaponType == 14||troller.weaponType == 15)
			{

			troller.isTwoHanded = true;

			}
			else
			{
				troller.isTwoHanded = false;
			}
	}

	public void TakeEvent()
	{
        troller.takenWeaponId = equipWeapon.item.itemTypeId;
            if(equipWeapon.item.itemValue < 1)
            {
                // 100 stands for an empty weapon slot, the same value InventoryController starts
                // currentWeaponId with.
                troller.weaponEquipId = 100;
            }
            else
            {
                 troller.weaponEquipId = equipWeapon.item.itemId;
            }
    }

	public void AddItem(int id)
	{
		// Searches by itemId, not list position, and stores a copy from GetItem; an unknown id
		// leaves the slot unchanged.
		for(int i = 0; i < database.items.Count;i++)
		{

			if(database.items[i].itemId == id)
			{
				Item item = database.GetItem(i);
				this.item = item;
				itemImage.sprite = item.itemIcon;
                itemImage.enabled = true;
                break;
			}
		}
	}


}
