/*
 * Finds each item's object on the character by name once in Awake, using a recursive child search.
 * UpdateCharacter then activates only the objects of equipped items. The turn methods rotate the
 * character 15 degrees about the up axis.
 */
using UnityEngine;

public class ItemDresserBehaviour : MonoBehaviour
{
    private Item[] _items;

    public GameObject _character;

    public ItemManager _itemManager;

    private GameObject[] _itemObjects;

    public void Awake()
    {
        _items = _itemManager._items;
        // This array is parallel to _items by index. An entry is null when no child has that name,
        // and UpdateCharacter skips such entries.
        _itemObjects = new GameObject[_items.Length];
        for (var i = 0; i < _items.Length; i++)
        {
            _itemObjects[i] = ItemManager.GetFirstChildByNameRecursive(_character, _items[i]._objectName);
        }
    }

    public void Start()
    {
        UpdateCharacter();
    }

    public void UpdateCharacter()
    {
        for (var i = 0; i < _items.Length; i++)
        {
            Item item = _items[i];
            GameObject itemObject = _itemObjects[i];
            if (itemObject != null)
            {
                itemObject.SetActive(item._equipped);
            }
        }
    }

    public void TurnLeft()
    {
        // Rotation is applied in local space on top of the current rotation; TurnRight uses the
        // same step with the opposite sign.
        _character.transform.rotation *= Quaternion.AngleAxis(15, Vector3.up);
    }

    public void TurnRight()
    {
        _character.transform.rotation *= Quaternion.AngleAxis(-15, Vector3.up);
    }
}
