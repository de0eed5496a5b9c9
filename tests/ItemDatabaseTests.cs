/*
 * Builds the item database component by hand after a Game has been created. It checks that every
 * entry's itemId equals its list index, and that GetItem returns a separate copy, or null for ids
 * outside the list.
 */
using UnityEngine;
using Xunit;

public class ItemDatabaseTests
{
    [Fact]
    public void CatalogueIdsAreIndicesAndGetItemReturnsACopy()
    {
        new Game();
        ItemDatabase database = new GameObject("Database").AddComponent<ItemDatabase>();
        for (int i = 0; i < database.items.Count; i++) Assert.Equal(i, database.items[i].itemId);
        Item bow = database.GetItem(9);
        Assert.Equal(("bow", 10, Item.ItemType.Weapon), (bow.itemName, bow.wood, bow.itemType));
        Item bed = database.GetItem(31);
        Assert.Equal((10, 5, 0), (bed.wood, bed.leather, bed.mithril));
        bow.itemValue = 7;
        // Changing the returned bow leaves the catalogue entry at 1, which shows the result is a
        // copy.
        Assert.Equal(1, database.items[9].itemValue);
        Assert.NotSame(database.items[9], bow);
        Assert.Null(database.GetItem(database.items.Count));
        Assert.Null(database.GetItem(-1));
    }
}
