/*
 * Holds the catalogue of item templates, filled in Awake, and hands out copies by list position
 * through GetItem. The entries are added with ids 0 to 43 in order, so the list position equals
 * itemId, though callers still search by itemId before calling GetItem.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemDatabase : MonoBehaviour {

	public List<Item> items = new List<Item>();

	/// <summary>
	/// Arguments follow the Item constructor: name, id, fastId, itemTypeId, description, power,
	/// durability, warmth, value, type, then costs in wood, stone, metall, leather, mithril and
	/// dragon fire.
	/// </summary>
	void Awake()
	{

		// Ids 0 and 4, axe and pick, are refused by ItemDestroy.
		items.Add(new Item ("axe", 0, 0, 6, "Heavy axe. Cuts trees.", 25, 110, 0, 1, Item.ItemType.Weapon, 0, 0, 0, 0, 0, 0));
		items.Add(new Item ("wood", 1, 0, 7, "Used in crafting", 25, 110, 0, 1, Item.ItemType.Craft, 0, 0, 0, 0, 0, 0));
		items.Add(new Item ("metall", 2, 0, 7, "Used in crafting", 25, 110, 0, 1, Item.ItemType.Craft, 0, 0, 0, 0, 0, 0));
        items.Add(new Item ("stone", 3, 0, 7, "Used in crafting",  25, 110, 0, 1, Item.ItemType.Craft, 0, 0, 0, 0, 0, 0));
        items.Add(new Item ("pick", 4, 0, 5, "Just a pick. Good for mining stone and metals", 25, 110, 0, 1, Item.ItemType.Weapon, 0, 0, 0, 0, 0, 0));
        // Meats carry the Head type; EquipController consumes ids 5 and 22 for their itemPower
        // instead of equipping them.
        items.Add(new Item ("raw meat", 5, 0, 7, "Cook it on fire!",  20, 100, 10, 1, Item.ItemType.Head, 0, 0, 0, 0, 0, 0));
        items.Add(new Item ("leather", 6, 0, 7, "Used in crafting", 25, 110, 0, 1, Item.ItemType.Craft, 0, 0, 0, 0, 0, 0));
        items.Add(new Item ("mithril", 7, 0, 7, "Used in legendary crafting", 25, 110, 0, 1, Item.ItemType.Craft, 0, 0, 0, 0, 0, 0));
        items.Add(new Item ("dragon fire", 8, 0, 7, "Used in legendary crafting", 25, 110, 0, 1, Item.ItemType.Craft, 0, 0, 0, 0, 0, 0));

		// Bows, crossbows and spears (ids 9 and 11 to 15) count as two-handed in
		// EquipController.WeaponTypeCheck; swords do not. Reading the cost columns, the sword
		// costs 5 wood and 15 metall.
		items.Add(new Item ("bow", 9, 0, 3, "A solid bow. Good for hunting. Uses arrows to shoot.", 60, 100, 0, 1, Item.ItemType.Weapon, 10, 0, 0, 0, 0, 0));
		items.Add(new Item ("sword", 10, 0, 1, "Rusty sword. It's okay to hunt with it.", 50, 100, 0, 1, Item.ItemType.Weapon, 5, 0, 15, 0, 0, 0));
		items.Add(new Item ("crossbow", 11, 0, 4, "A nice crossbow. Uses bolts to shoot.", 50, 100, 0, 1, Item.ItemType.Weapon, 10, 0, 2, 0, 0, 0));
		items.Add(new Item ("spear", 12, 0, 2, "Simple Spear. Use it for hunting!", 40, 100, 0,1, Item.ItemType.Weapon, 15, 2, 0, 0, 0, 0));
		items.Add(new Item ("dragon bow", 13, 0, 3, "Mysterious bow! Awesome for hunting!", 110, 110, 0, 1, Item.ItemType.Weapon, 0, 0, 0, 0, 7, 1));
		items.Add(new Item ("dragon crossbow", 14, 0, 4, "Mysterious crossbow! Awesome for hunting!", 90, 110, 0, 1, Item.ItemType.Weapon, 0, 0, 0, 0, 9, 1));
		items.Add(new Item ("dragon spear", 15, 0, 2, "Mysterious spear! Awesome for hunting!", 80, 110, 0,1, Item.ItemType.Weapon, 0, 0, 0, 0, 10, 2));
		items.Add(new Item ("dragon sword", 16, 0, 1, "Mysterious sword! Awesome for hunting!", 90, 110, 0, 1, Item.ItemType.Weapon, 0, 0, 0, 0, 15, 3));

		// Offhand items share the second hand with the weapon, so a two-handed weapon sends them
		// back to the inventory.
		items.Add (new Item ("bonfire", 17, 0, 9,"Cook meat on it.", 20, 100, 0, 1, Item.ItemType.OffHand, 2, 2, 0, 0, 0, 0));
		// Id 18 sets isTorchEquipped when equipped.
		items.Add (new Item ("torch", 18, 0, 8,"A flash of light in the darkest night.", 20, 100, 0, 1, Item.ItemType.OffHand, 1, 0, 0, 0, 0, 0));
		// For ammo the value is the amount each pickup adds to a stack: 20 arrows, 10 bolts, 5
		// fire arrows.
		items.Add (new Item ("arrows", 19, 0, 7,"Wooden arrows, nothing special.", 20, 110, 0, 20, Item.ItemType.Amo, 5, 0, 0, 0, 0, 0));
		items.Add (new Item ("bolts", 20, 0, 7,"Ammo for your crossbow.", 20, 110, 0, 10, Item.ItemType.Amo, 5, 0, 0, 0, 0, 0));
		items.Add (new Item ("fire arrows", 21, 0, 7,"Flaming arrows, deal bonus damage.", 20, 110, 0, 5, Item.ItemType.Amo, 5, 0, 0, 0, 0, 0));
		items.Add (new Item ("grilled meat", 22, 0, 7,"Oh, god. So delicious!", 80, 100, 20, 1, Item.ItemType.Head, 0, 0, 0, 0, 0, 0));

		// itemTypeId 9 on the bonfire and these building parts makes EquipController call
		// TakeBuildingEvent when one is equipped. The bed costs 10 wood and 5 leather.
		items.Add (new Item ("base", 23, 0, 9,"A base for your house.", 20, 110, 0, 1, Item.ItemType.OffHand, 0, 20, 0, 0, 0, 0));
		items.Add (new Item ("wall", 24, 0, 9,"Place them on base.", 20, 110, 0, 1, Item.ItemType.OffHand, 0, 20, 0, 0, 0, 0));
		items.Add (new Item ("wall with window", 25, 0, 9,"Place them on base.", 70, 110, 0, 1, Item.ItemType.OffHand, 0, 15, 0, 0, 0, 0));
		items.Add (new Item ("wall with door", 26, 0, 9,"Place them on base.", 70, 110, 0, 1, Item.ItemType.OffHand, 0, 15, 0, 0, 0, 0));
		items.Add (new Item ("door", 27, 0, 9,"Place it in wall with door.", 70, 110, 0, 1, Item.ItemType.OffHand, 10, 0, 0, 0, 0, 0));
		items.Add (new Item ("roof", 28, 0, 9,"Place it on walls.", 70, 110, 0, 1, Item.ItemType.OffHand, 15, 0, 0, 0, 0, 0));
		items.Add (new Item ("table", 29, 0, 9,"Wooden table, pretty cool.", 70, 110, 0, 1, Item.ItemType.OffHand, 7, 0, 0, 0, 0, 0));
		items.Add (new Item ("chair", 30, 0, 9,"Wooden chair, very cozy.", 70, 110, 0, 1, Item.ItemType.OffHand, 3, 0, 0, 0, 0, 0));
		items.Add (new Item ("bed", 31, 0, 9,"Good night, sweet dreams. Save your progress.", 70, 110, 0, 1, Item.ItemType.OffHand, 10, 0, 0, 5, 0, 0));
		items.Add (new Item ("cupboard", 32, 0, 9,"Pretty solid cupboard.", 70, 110, 0, 1, Item.ItemType.OffHand, 15, 0, 0, 0, 0, 0));
		items.Add (new Item ("couch", 33, 0, 9,"Comfortable place to lay on.", 70, 110, 0, 1, Item.ItemType.OffHand, 5, 0, 0, 10, 0, 0));

		// Armour keeps its warmth in the eighth argument, e.g. 10 for simple chest and 30 for
		// dragon chest.
		items.Add (new Item ("simple boots", 34, 0, 7,"Simple boots.", 20, 100, 5, 1, Item.ItemType.Shoes, 0, 0, 10, 5, 0, 0));
        items.Add (new Item ("simple pants", 35, 0, 7,"Simple pants.", 20, 100, 8, 1, Item.ItemType.Legs, 0, 0, 15, 10, 0, 0));
		items.Add (new Item ("simple gloves", 36, 0, 7,"Simple gloves.", 20, 100, 5, 1, Item.ItemType.Arms, 0, 0, 10, 5, 0, 0));
		items.Add (new Item ("simple chest", 37, 0, 7,"Simple armour.", 20, 100, 10, 1, Item.ItemType.Chest, 0, 0, 20, 10, 0, 0));
		items.Add (new Item ("simple helmet", 38, 0, 7,"Simple helmet.", 20, 100, 5, 1, Item.ItemType.Head, 0, 0, 10, 5, 0, 0));
		items.Add (new Item ("dragon boots", 39, 0, 7,"Super cool boots!", 40, 110, 15, 1, Item.ItemType.Shoes, 0, 0, 0, 0, 5, 2));
		items.Add (new Item ("dragon pants", 40, 0, 7,"Super cool pants!", 40, 110, 25, 1, Item.ItemType.Legs, 0, 0, 0, 0, 7, 2));
		items.Add (new Item ("dragon gloves", 41, 0, 7,"Super cool gloves!", 40, 110, 15, 1, Item.ItemType.Arms, 0, 0, 0, 0, 5, 2));
		items.Add (new Item ("dragon chest", 42, 0, 7,"Super cool armour!", 40, 110, 30, 1, Item.ItemType.Chest, 0, 0, 0, 0, 10, 2));
		items.Add (new Item ("dragon helmet", 43, 0, 7,"Super cool helmet!", 40, 110, 15, 1, Item.ItemType.Head, 0, 0, 0, 0, 5, 2));

	}

	/// <summary>
	/// Takes a list position, not an itemId, and returns a new Item built from the template, so
	/// changes to the copy, such as its stack value, leave the catalogue entry unchanged.
	/// </summary>
	public Item GetItem(int id)
	{
		if(id >= 0 && id < items.Count)
		{
			return new Item (items [id].itemName, items [id].itemId, items [id].itemFastId, items [id].itemTypeId, items [id].itemDesc, items [id].itemPower, items [id].itemDur, items [id].itemWarm, items [id].itemValue, items [id].itemType, items [id].wood, items [id].stone, items [id].metall, items [id].leather, items [id].mithril, items [id].dragonfire);
		}

		// Out-of-range positions, negatives included, give null.
		return null;
	}
}
