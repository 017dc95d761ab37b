/*
 * Implemented by objects that accept an exit position through SetExit.
 */
using UnityEngine;

public interface IWalkToExit
{
	void SetExit(Vector3 pos);
}
