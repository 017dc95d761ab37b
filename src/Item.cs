/*
 * Holds serializable item data: category, id, cost, unlock and equip flags, display text, sprite,
 * and the name of the character child shown when the item is equipped.
 */
using UnityEngine;

[System.Serializable]
public class Item
{
	public ItemCategory _category;
	
	public string _id;
	
	public int _cost;
	
	public bool _unlocked;
	public bool _equipped;
	
	public string _name;
	public string _description;
	public string _objectName;
	public Sprite _sprite;
}
