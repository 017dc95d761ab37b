/*
 * Base for touchable components; TouchManager passes the nearest ray hit point to OnHit.
 */
using UnityEngine;

public abstract class TouchableBehaviour : MonoBehaviour
{
	public abstract void OnHit(Vector3 hitPosition);
}
