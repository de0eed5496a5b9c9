/*
 * Serializable record for one item: identity, icon, power and warmth, amount in itemValue, slot
 * type, and crafting costs in six materials.
 */
using UnityEngine;

[System.Serializable]
public class Item {

	public string itemName;
	public int itemId;
    public int itemFastId;
    public int itemTypeId;
	public string itemDesc;
	public Sprite itemIcon;
	public GameObject itemModel;
	public int itemPower;
	public int itemDur;
	public int itemWarm;
	public int itemValue;
	public ItemType itemType;
	public int wood;
	public int stone;
	public int metall;
	public int mithril;
	public int dragonfire;
	public int leather;

	/// <summary>
	/// None is the first member, so an Item made by the parameterless constructor has type None,
	/// which the inventory treats as an empty slot.
	/// </summary>
	public enum ItemType {

		None,
		OffHand,
		TwoHanded,
		Weapon,
		Amo,
		Craft,
		Food,
		Chest,
		Head,
		Legs,
		Arms,
		Build,
		Shoes

	}

	//Opportunity to add own items with our parameters
	public Item(string name, int id, int fastId, int typeId,string desc, int power,int durability, int warm, int value, ItemType type, int woodPrice,int stonePrice, int metallPrice, int leatherPrice, int mithrilPrice, int dragonfirePrice)
	{
		itemName = name;
		itemId = id;
        itemFastId = fastId;
        itemTypeId = typeId;
		itemDesc = desc;
		itemPower = power;
		itemDur = durability;
		itemWarm = warm;
		itemValue = value;
		itemType = type;
		// The icon is loaded from Resources by the item's name, e.g. a sprite named axe.
		itemIcon = Resources.Load<Sprite> (name);
		wood = woodPrice;
		stone = stonePrice;
		leather = leatherPrice;
		metall = metallPrice;
		mithril = mithrilPrice;
		dragonfire = dragonfirePrice;
	}

	/// <summary>
	/// Leaves every field at its default: value 0, id 0, type None, no icon.
	/// </summary>
	public Item(){
		
	}
}
