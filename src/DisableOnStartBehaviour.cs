/*
 * Hides its own GameObject the moment this component wakes.
 */
using UnityEngine;

public class DisableOnStartBehaviour : MonoBehaviour
{
	public void Awake()
	{
		// Deactivating in Awake means the object's Start calls wait until reactivation.
		gameObject.SetActive(false);
	}
}
