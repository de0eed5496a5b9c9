/*
 * Turns inventory materials into crafted items. A craft request first runs Making, which reads the
 * recipe's six material counts and finds slots that hold enough of each. If every need is met and
 * a slot is free, a timed coroutine fills the progress bar, then AddItem checks again, subtracts
 * the materials and adds the product. The make flag is shared state: it blocks new requests and
 * drives the bar in Update until the coroutine clears it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CraftController : MonoBehaviour {

	public Canvas makingBar;

	public Canvas infoText;

	public ItemDatabase database;

	public Image makingProgress;

	public bool is_crafted;

	/// <summary>
	/// Recipes are filled in Start from the database entries from index 9 on, so recipe id n is
	/// database item n + 9.
	/// </summary>
	public List<Item> itemRecepts = new List<Item>();

	private InventoryController inventory;

	private PlayerController playTroller;

	/// <summary>
	/// Amounts of each material the current recipe needs, set by Making and subtracted by AddItem.
	/// </summary>
	private int woodNeed;

	private int stoneNeed;

	private int metallNeed;

	private int leatherNeed;

	private int mithrilNeed;

	private int dragonfireNeed;

	/// <summary>
	/// Set by Making: true when a slot holds enough of that material or when none is needed.
	/// </summary>
	private bool woodEx;

	private bool stoneEx;

	private bool metallEx;

	private bool leatherEx;

	private bool mithrilEx;

	private bool dragonfireEx;

	private bool isFulledSlots;

	/// <summary>
	/// Slot index of the stack that Making chose for each material, used by AddItem to subtract
	/// from it.
	/// </summary>
	private int woodId;

	private int stoneId;

	private int metallId;

	private int leatherId;

	private int mithrilId;

	private int dragonfireId;

	/// <summary>
	/// Craft duration in seconds, used both for the wait and for the bar's fill rate.
	/// </summary>
	private float time = 0.5f;

	public bool make;

	// Use this for initialization
	void Start () {
		inventory = GameObject.FindGameObjectWithTag ("Inventory").GetComponent<InventoryController>();
		playTroller = GameObject.FindGameObjectWithTag ("Player").GetComponent<PlayerController> ();
		// Starting at 9 skips the first database entries; for example, recipe 4 becomes database
		// item 13.
		for (int i = 9; i < database.items.Count; i++) {
			itemRecepts.Add(database.items[i]);
		}
	}

	public void MakingButt(int id) {
		if (make == false) {
			// Sets the flags and slot indices that the check below reads.
			Making (id);
			// Crafting needs at least one empty (None) slot; a full inventory blocks it even when
			// materials exist.
			for (int i = 0; i < inventory.Item.Count; i++) {
				if (inventory.Item [i].itemType == Item.ItemType.None) {
					isFulledSlots = false;
					break;
				} else {
					isFulledSlots = true;
				}
			}
			if (woodEx == true && metallEx == true && stoneEx == true && leatherEx == true && mithrilEx == true && dragonfireEx == true && isFulledSlots == false) { 
				make = true;
				infoText.enabled = false;
				makingBar.enabled = true;
				StartCoroutine (MakeItem (id));
			}
		}
	}

	IEnumerator MakeItem(int id) {

		// After the wait, AddItem checks the materials again before taking them.
		yield return new WaitForSeconds (time);
		AddItem (id);
		makingBar.enabled = false;
		makingProgress.fillAmount = 0.0f;
		make = false;

	}

	private void Update() {
		if (make == true) {
			// Sets the time scale to 1 each frame a craft runs, so the scaled wait and the bar
			// both move forward.
			Time.timeScale = 1;
			// With time 0.5, each frame adds deltaTime / 0.5, so the bar reaches 1 after half a
			// second, when the wait ends.
			makingProgress.fillAmount += Time.deltaTime / time;
		}
	}

	public void MakingMeat() {
		for (int i = 0; i < inventory.Item.Count; i++) {
			// The raw meat is removed before MakingButt runs, and only while no craft is running:
			// grilled meat needs no materials and the meat's slot is free, so crafting goes ahead.
			if (inventory.Item[i].itemName == "raw meat" && playTroller.isReadyToCook == true && make == false) {
				inventory.Item[i] = new Item();
				MakingButt (13);
				break;
			}
		}	
	}

	private void Making(int id) {
		// Flags start false, so a material that isn't found stays unmet; a negative need matches
		// neither branch below and also stays false.
		woodEx = false;
		metallEx = false;
		stoneEx = false;
		leatherEx = false;
		mithrilEx = false;
		dragonfireEx = false;
		woodNeed = itemRecepts [id].wood;
		stoneNeed = itemRecepts [id].stone;
		metallNeed = itemRecepts [id].metall;
		leatherNeed = itemRecepts [id].leather;
		mithrilNeed = itemRecepts [id].mithril;
		dragonfireNeed = itemRecepts [id].dragonfire;
		if (woodNeed > 0) {
			// Every slot is scanned, so when several stacks have enough, the last one wins;
			// amounts in separate stacks are not added up.
			for (int i = 0; i < inventory.Item.Count; i++) {
				if (inventory.Item [i].itemName == "wood" && inventory.Item [i].itemValue >= woodNeed) {
					woodId = i;
					woodEx = true;
				} 
			}
		}
		// A need of zero counts as met without any slot.
		if (woodNeed == 0) {
			woodEx = true;
		}

		if (stoneNeed > 0) {
			for (int i = 0; i < inventory.Item.Count; i++) {
				if (inventory.Item [i].itemName == "stone" && inventory.Item [i].itemValue >= stoneNeed) {
					stoneId = i;
					stoneEx = true;
				} 
			}
		}
		if (stoneNeed == 0) {
			stoneEx = true;
		}

		if (metallNeed > 0) {
			for (int i = 0; i < inventory.Item.Count; i++) {
				if (inventory.Item [i].itemName == "metall" && inventory.Item [i].itemValue >= metallNeed) {
					metallId = i;
					metallEx = true;
				} 
			}
		}
		if (metallNeed == 0) {
			metallEx = true;
		}

		if (leatherNeed > 0) {
			for (int i = 0; i < inventory.Item.Count; i++) {
				if (inventory.Item [i].itemName == "leather" && inventory.Item [i].itemValue >= leatherNeed) {
					leatherId = i;
					leatherEx = true;
				} 
			}
		}
		if (leatherNeed == 0) {
			leatherEx = true;
		}

		if (mithrilNeed > 0) {
			for (int i = 0; i < inventory.Item.Count; i++) {
				if (inventory.Item [i].itemName == "mithril" && inventory.Item [i].itemValue >= mithrilNeed) {
					mithrilId = i;
					mithrilEx = true;
				} 
			}
		}
		if (mithrilNeed == 0) {
			mithrilEx = true;
		}

		if (dragonfireNeed > 0) {
			for (int i = 0; i < inventory.Item.Count; i++) {
				// Slot names are compared with fixed strings, so a material counts only if its
				// name matches exactly.
				if (inventory.Item [i].itemName == "dragon fire" && inventory.Item [i].itemValue >= dragonfireNeed) {
					dragonfireId = i;
					dragonfireEx = true;
				} 
			}
		}
		if (dragonfireNeed == 0) {
			dragonfireEx = true;
		}
	}

	private void AddItem(int id) {
		Making (id);
		if ((woodEx == true) && (metallEx == true) && (stoneEx == true) && (leatherEx == true) && (mithrilEx == true)
		   && (dragonfireEx == true) ) {

			// Slots are found again now, as the inventory may have changed during the wait.
			inventory.Item [woodId].itemValue -= woodNeed;
			inventory.Item [stoneId].itemValue -= stoneNeed;
			inventory.Item [metallId].itemValue -= metallNeed;
			inventory.Item [leatherId].itemValue -= leatherNeed;
			inventory.Item [mithrilId].itemValue -= mithrilNeed;
			inventory.Item [dragonfireId].itemValue -= dragonfireNeed;
			is_crafted = true;
			// The product is the database item the recipe came from, offset by 9 as in Start.
			inventory.AddItem (id + 9);
			infoText.enabled = true;
			// Stacks brought to zero or below are replaced with an empty Item, which frees the
			// slot.
			if (inventory.Item [woodId].itemValue <= 0) {
				inventory.Item [woodId] = new Item();
			} 
			if (inventory.Item [stoneId].itemValue <= 0) {
				inventory.Item [stoneId] = new Item();
			} 
			if (inventory.Item [metallId].itemValue <= 0) {
				inventory.Item [metallId] = new Item();
			} 
			if (inventory.Item [leatherId].itemValue <= 0) {
				inventory.Item [leatherId] = new Item();
			} 
			if  (inventory.Item [mithrilId].itemValue <= 0) {
				inventory.Item [mithrilId] = new Item();
			} 
			if (inventory.Item [dragonfireId].itemValue <= 0) {
				inventory.Item [dragonfireId] = new Item();
			} 
		} 
		// Flags are reset so that nothing from this check carries over to a later one.
		woodEx = false;
		metallEx = false;
		stoneEx = false;
		leatherEx = false;
		mithrilEx = false;
		dragonfireEx = false;
	}
}
