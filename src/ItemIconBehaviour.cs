/*
 * Runs one slot in the item list, showing the item's sprite together with locked and equipped
 * markers.
 */
using UnityEngine;

public class ItemIconBehaviour : MonoBehaviour 
{
	public SpriteRenderer _sprite;
	
	public GameObject _activeMarker;
	public GameObject _lockedMarker;
	
	private ItemManager _manager;
	
	private Item _item;
	
	public void Initialize(Item item, ItemManager manager)
	{
		_manager = manager;
		_item = item;
		_sprite.sprite = item._sprite;

		UpdateIcon();
	}
	
	public void UpdateIcon()
	{
		// A slot with no item is hidden.
		if(_item == null)
		{
			gameObject.SetActive(false);
			return;
		}else
		{
			gameObject.SetActive(true);
		}
		
		_lockedMarker.SetActive(!_item._unlocked);
		_activeMarker.SetActive(_item._equipped);
	}
	
	public void OnClick()
	{
		// The manager may also unequip another item, so every shown icon refreshes.
		_manager.OnItemSelected(_item);
		foreach (ItemIconBehaviour icon in FindObjectsOfType<ItemIconBehaviour>())
		{
			icon.UpdateIcon();
		}
	}
}
