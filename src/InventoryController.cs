/*
 * Builds and owns the inventory: a 4 by 4 grid of slot objects in Slots with a parallel Item list,
 * where an Item of type None marks an empty slot. It also holds the shared selection and drag
 * state (dragItem, selecteditem, selecteditemId, equipItemSelected) and the flags that
 * EquipController and ItemDestroy read and write. Items enter through AddItem, which looks an id
 * up in ItemDatabase, shows a pickup popup, then stacks Amo, Craft and Food through
 * checkIfItemExist or places anything else with addItemAtEmptySlot. Start finds its collaborators
 * by tag, types the eight equipment slots and gives a new game its starting items.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class InventoryController : MonoBehaviour {

	private UIController uiTroller;
	public GameObject slots;
    public GameObject MInventory;
	private ItemDatabase database;
	private PlayerController playTroller;

	/// <summary>
	/// Slots[k] and Item[k] describe the same slot; when a slot is filled its SlotScript.item is
	/// set to the same Item object.
	/// </summary>
	public List<GameObject> Slots = new List<GameObject>();
	public List<Item> Item = new List<Item>();

	/// <summary>
	/// Layout cursor for the grid: columns land at x -100, -35, 30 and 95, rows at y 130, 65, 0 and
	/// -65.
	/// </summary>
	private int x = -100;
	private int y = 130;

	public Text fastInfo;
	public GameObject fastInfoField;

    public GameObject dragtItemGameObject;

    public GameObject tolltip;
    public bool draggingItem;

    public Item dragItem;
    public Item fastItem;
	public int indexOfDraggedItem;

    public GameObject upItemPrefab;

    public GameObject[] fastSlots;
    public GameObject[] equipSlots;

	private Transform mainCanvas;
	public Transform MobileControl;
    public RectTransform Canvas;

    public SlotScript slot_From;

	public Color inactive_color;
	public Color active_color;

    public string activeslot = "active_icon_field";
    public string inactiveslot = "inactive_icon_field";

    public bool isInSlots;
	public bool exitTrap, enterTrap;

	public int slot_FromID;

	public bool OMT;
	public bool isMapOpen;

	public bool selecteditem;
	public int selecteditemId;

	public bool endSelected;

	public bool isWeaponEquip;
	public bool isOffhandEquip;

	public bool isWeaponDrag;
	public bool isOffhandDrag;

	public bool isTwoHanded;
    public bool isAddItemFromEquip;
    public bool isWeaponAdded;
    public bool isOffhandAdded;

    public bool isTorchEquipped;

	public int weaponType;
	public int takenWeaponId;
	public int weaponEquipId;

	public bool takeWeapon;

	public bool UIOpen;

	public bool infoActive;

	public int currentHandId;
	public int prevousHandId;
	public int currentWeaponId;

	public bool swapDone;

	public bool equipItemSelected;
	public int equipSlotId;

    public float infoX, infoY;

	public int armorSlotSelection;
	private bool dragLayer;

	void Update()
	{
	}

	// Use this for initialization
	void Start () {


		uiTroller = GameObject.FindGameObjectWithTag("mainCanvas").GetComponent<UIController>();

		mainCanvas = GameObject.FindGameObjectWithTag ("mainCanvas").GetComponent<Transform> ();

		playTroller = GameObject.FindGameObjectWithTag ("Player").GetComponent<PlayerController>();

		int count = 0;

		// Alpha 100/255 for idle slot frames and 200/255 for the highlighted one.
		inactive_color = new Color (255, 255, 255, 100f / 255f);
		active_color = new Color (255, 255, 255, 200f / 255f);

		fastInfo = GameObject.FindGameObjectWithTag ("FastInfo").transform.GetChild (0).GetComponent<Text> ();
		fastInfoField = GameObject.FindGameObjectWithTag ("FastInfo");
		infoX = fastInfoField.GetComponent<RectTransform>().localPosition.x;
		infoY = fastInfoField.GetComponent<RectTransform>().localPosition.y;


		database = GameObject.FindGameObjectWithTag ("ItemDatabase").GetComponent<ItemDatabase>();

        MInventory = GameObject.FindGameObjectWithTag("minventory");



        fastSlots = new GameObject[4];

        currentWeaponId = 100;

        // Fixes the type each equipment slot accepts; EquipController matches carried items
        // against these and takes slots 0 and 1 as weapon and offhand.
        equipSlots[0].GetComponent<EquipController>().item.itemType = global::Item.ItemType.Weapon;
        equipSlots[1].GetComponent<EquipController>().item.itemType = global::Item.ItemType.OffHand;
        equipSlots[2].GetComponent<EquipController>().item.itemType = global::Item.ItemType.Chest;
        equipSlots[3].GetComponent<EquipController>().item.itemType = global::Item.ItemType.Legs;
        equipSlots[4].GetComponent<EquipController>().item.itemType = global::Item.ItemType.Arms;
        equipSlots[5].GetComponent<EquipController>().item.itemType = global::Item.ItemType.Shoes;
        equipSlots[6].GetComponent<EquipController>().item.itemType = global::Item.ItemType.Head;
        equipSlots[7].GetComponent<EquipController>().item.itemType = global::Item.ItemType.Amo;

		// The first four children of MInventory are the shortcut slots, numbered 1 to 4 so an
		// itemFastId of 0 means none; ItemDestroy subtracts 1 to index fastSlots.
		for (int i = 0; i < 4; i++) {
            fastSlots[i] = MInventory.transform.GetChild(i).gameObject;
            fastSlots [i].GetComponent<ShortcutMenu>().fastSlotId = i + 1;
		}


        //Spawning all slots
        for (int row = 0; row < 4; row++)
        {
            // count runs 0 to 15 and becomes both slotNumber and slotId, equal to the index in
            // Slots and Item.
            for (int i = 0; i < 4; i++)
            {
                GameObject slot = Instantiate(slots);
                slot.GetComponent<SlotScript>().slotNumber = count;

                Slots.Add(slot);
                Item.Add(new Item());

                slot.transform.SetParent(this.gameObject.transform);
				slot.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);

                slot.name = "slot"+ row + "." + i;

                slot.GetComponent<RectTransform>().localPosition = new Vector3(x, y, 0);

                x = x + 65;

                if (i == 3)
                {
                    x = -100;
                    y = y - 65;
                }

                slot.GetComponent<SlotScript>().slotId = count;

				count++;


            }
        }
        //Here we add items

		if (PlayerPrefs.GetInt ("Load") != 1) {
			// Skipped when the Load preference is 1. The stackable materials come first and fill
			// slots 0 to 5 in order (metall, wood, stone, leather, mithril, dragon fire); the
			// other six items take slots 6 to 11.
			AddItem (2);
			AddItem (1);
			AddItem (3);
			AddItem (6);
			AddItem (7);
			AddItem (8);
			AddItem (5);
			AddItem (5);
			AddItem (0);
			AddItem (4);
			AddItem (18);
			AddItem (17);
			// Sets those six material stacks to 500, which depends on the add order above.
			Item [0].itemValue = Item [1].itemValue = Item [2].itemValue = Item [3].itemValue = Item [4].itemValue = Item [5].itemValue = 500;
		}
    }

    /// <summary>
    /// Adds to the first stack with the same id and a value under 999; the limit is checked before
    /// adding, so 990 plus 20 arrows gives 1010. With no such stack, reaching the last index hands
    /// the item to addItemAtEmptySlot.
    /// </summary>
    public void checkIfItemExist(int itemId, Item item)
    {
        for(int i = 0; i < Item.Count; i++)
        {
            if(Item[i].itemId == itemId && Item[i].itemValue < 999)
            {
                Item[i].itemValue += item.itemValue;
                break;
            }
            if(i == Item.Count - 1){
                addItemAtEmptySlot(item);
            }
        }
    }

	public void AddItem(int id)
	{
		for(int i = 0; i < database.items.Count;i++)
		{

			if(database.items[i].itemId == id)
			{
				Item item = database.GetItem(i);
					GameObject pickup = Instantiate(upItemPrefab);
					pickup.transform.SetParent(MobileControl.transform);
					// Each found id spawns a pickup popup at the screen centre, even if no slot is
					// free afterwards.
					pickup.transform.position = new Vector3(Screen.width / 2, Screen.height / 2, 0);

					pickup.GetComponent<Image>().sprite = item.itemIcon;

				// Amo, Craft and Food stack; everything else, including the Head-typed meats,
				// takes its own slot.
				if (item.itemType == global::Item.ItemType.Amo || database.items[i].itemType == global::Item.ItemType.Craft || database.items[i].itemType == global::Item.ItemType.Food)
				{
					
						checkIfItemExist(id, item);
						break;
					
				}

					addItemAtEmptySlot(item);
				
            }
		}
	}

	public void addItemAtEmptySlot(Item item)
	{
		for(int k = 0; k < Item.Count;k++)
		{
			// The first slot of type None wins; with no free slot the item is not stored.
			if(Item[k].itemType == global::Item.ItemType.None)
			{
					Item [k] = item;


				// Set only while EquipController returns a hand item: the new entry copies the
				// fast-slot id of the equip slot still holding it, slot 1 for a returned offhand
				// and slot 0 for a returned weapon.
				if (isAddItemFromEquip == true) {
					if (isOffhandAdded == true) {
						Debug.Log ("WeaponAdded");
						
					Item [k].itemFastId = equipSlots [0].GetComponent<EquipController> ().item.itemFastId;
				
					}
					if (isWeaponAdded == true) {
						Debug.Log ("OffhandAdded");
						Item [k].itemFastId = equipSlots [1].GetComponent<EquipController> ().item.itemFastId;

					}
				}

				// The grid slot shows the icon and starts its durability at the item's itemDur.
				var itemSlot = Slots [k].GetComponent<SlotScript>();

				itemSlot.item = Item[k];

				itemSlot.transform.GetChild(0).GetComponent<Image>().enabled = true;

				itemSlot.transform.GetChild(0).GetComponent<Image>().sprite = Item [k].itemIcon;
				itemSlot.currDur = item.itemDur;

					break;

			}
		}
	}
}
