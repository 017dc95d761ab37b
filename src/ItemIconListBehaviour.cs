/*
 * Fills the fixed icon slots with the items of one category, starting with HEAD.
 */
using UnityEngine;
using System.Linq;

public class ItemIconListBehaviour : MonoBehaviour 
{
	public ItemManager _manager;
	
	private Item[] _items;
	
	public GameObject[] _categoryButtons;
	public ItemIconBehaviour[] _itemSlots;
	
	public void Awake()
	{
		_items = _manager._items;
	}
	
	public void Start(){
		UpdateCategoryTab(ItemCategory.HEAD);
	}

	public void UpdateCategoryTab(ItemCategory category)
	{
		// Items keep the order they have in the manager's array.
		Item[] itemsToShow = _items.Where(x => x._category == category).ToArray();
		
		foreach (var entry in _itemSlots){
			entry.gameObject.SetActive(false);
		}
		
		// The category must not hold more items than there are slots, since slots are indexed
		// directly.
		for (int i = 0 ; i < itemsToShow.Length; i++)
		{
			var icon = _itemSlots[i];
			var item = itemsToShow[i];
			
			icon.gameObject.SetActive(true);
			icon.Initialize(item, _manager);
		}
	}
}
