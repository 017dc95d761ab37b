using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A pool of scene objects per prefab; "destroyed" objects are only deactivated and handed out again.
/// </summary>
public class GameObjectCache : MonoBehaviour
{
	private Dictionary<GameObject, List<GameObject>> _pool = new Dictionary<GameObject, List<GameObject>>();
	private int _clearCount;

	public GameObject GetObject(GameObject prefab, Vector3 position, Quaternion rotation)
	{
		List<GameObject> objects;
		if (!_pool.TryGetValue(prefab, out objects))
		{
			objects = new List<GameObject>();
			_pool[prefab] = objects;
		}

		foreach (GameObject obj in objects)
		{
			if (obj != null && !obj.activeSelf)
			{
				obj.transform.position = position;
				obj.transform.rotation = rotation;
				obj.SetActive(true);
				return obj;
			}
		}

		GameObject created = (GameObject)Instantiate(prefab, position, rotation);
		objects.Add(created);
		return created;
	}

	public void DestroyObjectTimed(GameObject obj, float seconds)
	{
		if (seconds <= 0)
		{
			obj.SetActive(false);
		}
		else
		{
			StartCoroutine(DeactivateLater(obj, seconds, _clearCount));
		}
	}

	/// <summary>
	/// A Clear in between cancels it, since the object may have been handed out again.
	/// </summary>
	private IEnumerator DeactivateLater(GameObject obj, float seconds, int clearCount)
	{
		yield return new WaitForSeconds(seconds);
		if (obj != null && clearCount == _clearCount)
		{
			obj.SetActive(false);
		}
	}

	public void Clear()
	{
		_clearCount++;
		foreach (List<GameObject> objects in _pool.Values)
		{
			foreach (GameObject obj in objects)
			{
				if (obj != null)
				{
					obj.SetActive(false);
				}
			}
		}
	}
}
