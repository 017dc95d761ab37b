/*
 * Tab button that, when clicked, shows the items of its category in the linked icon list.
 */
using UnityEngine;

public class ItemCategoryTabBehaviour : MonoBehaviour 
{
	public ItemCategory _category;
	public ItemIconListBehaviour _itemList;

	public void OnClick()
	{
		_itemList.UpdateCategoryTab(_category);
	}
}
