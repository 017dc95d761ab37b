using UnityEngine;

/// <summary>
/// Passes a tap to the nearest touchable object under it and publishes every tap as ClickedEvent,
/// telling whether a minion was hit.
/// </summary>
public class TouchManager : MonoBehaviour
{
	public void Update()
	{
		if (!Input.GetMouseButtonDown(0) || GameManager.Paused)
		{
			return;
		}

		TouchableBehaviour touched = null;
		RaycastHit nearest = default(RaycastHit);
		foreach (RaycastHit hit in Physics.RaycastAll(Camera.main.ScreenPointToRay(Input.mousePosition)))
		{
			TouchableBehaviour touchable = hit.collider.gameObject.GetComponent<TouchableBehaviour>();
			if (touchable != null && (touched == null || hit.distance < nearest.distance))
			{
				touched = touchable;
				nearest = hit;
			}
		}

		bool enemyHit = touched is MinionController;
		if (touched != null)
		{
			touched.OnHit(nearest.point);
		}
		EventAggregator.GetEvent<ClickedEvent>().Publish(enemyHit);
	}
}
