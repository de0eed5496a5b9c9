using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One of the four fast slots. fastSlotId runs from 1 to 4; item is the bound item, itemImage its
/// icon and actImage the slot's frame.
/// </summary>
public class ShortcutMenu : MonoBehaviour {

	public Item item;
	public Image itemImage;
	public Image actImage;
	public int fastSlotId;

}
