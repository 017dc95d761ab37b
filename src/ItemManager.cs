/*
 * Holds the item list. Selecting an unlocked item toggles its equip flag within its category, so
 * at most one item per category stays equipped. It then refreshes the dresser.
 */
using UnityEngine;
using System.Linq;

public class ItemManager : MonoBehaviour 
{
    public ItemIconBehaviour _itemPrefab;

	public Item[] _items;
	
	public void OnItemSelected(Item item)
	{
		// Locked items are ignored.
		if (item._unlocked)
		{
			Item currentActiveItem = _items.FirstOrDefault(x => x._category == item._category
			                                               && x._equipped);
			
			// deactivate current item
			if (currentActiveItem != null){
				currentActiveItem._equipped = false;
			}
			
			// Selecting the item that is already equipped unequips it and leaves its category
			// empty.
			if (item != currentActiveItem)
			{
				item._equipped = true;
			}
			
			ItemDresserBehaviour dressBehaviour = FindObjectOfType<ItemDresserBehaviour>();
			
			if (dressBehaviour != null)
			{
				dressBehaviour.UpdateCharacter();
			}
		}
	}
	
	public static GameObject GetFirstChildByNameRecursive(GameObject gameObject, string childName)
	{
		// The search is depth-first and tests each child before its descendants, so a match in an
		// earlier branch wins.
		for (int i = 0; i < gameObject.transform.childCount; i++)
		{
			GameObject childObject = gameObject.transform.GetChild(i).gameObject;
			if (childObject.name == childName)
			{
				return childObject;
			}
			GameObject foundObject = GetFirstChildByNameRecursive(childObject, childName);
			
			if (foundObject != null)
			{
				return foundObject;
			}
		}
		
		return null;
	}
}
