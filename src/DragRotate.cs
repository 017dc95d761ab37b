/*
 * Rotates the object about the world up axis while the left mouse button is held. A drag only
 * begins if the press ray hits _startCollider.
 */
using UnityEngine;
using System.Linq;

public class DragRotate : MonoBehaviour 
{
	private Vector3 _mousePrevPos = Vector3.zero;
	
	private bool _isDragging = false;
	public Collider _startCollider = null;
 
	public void Update ()
	{
		if (!_isDragging)
		{
			if (Input.GetMouseButtonDown(0))
			{
				Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				
				// RaycastAll checks every hit, so other colliders in front do not block the start
				// collider.
				bool colliderFound = Physics.RaycastAll(ray).Any(x => x.collider == _startCollider);
				
				if (colliderFound)
				{
                    _isDragging = true;
					_mousePrevPos = Input.mousePosition;
				}
			}
        }else
		{
			// Already dragging
			if (!Input.GetMouseButton(0))
			{
				// Mouse button was release / lost focus
				_isDragging = false;
			}else
			{
				// do Drag
				DoDrag(Input.mousePosition, _mousePrevPos);
				_mousePrevPos = Input.mousePosition;
			}
		}
	}

	public void DoDrag(Vector3 curPos, Vector3 lastPos)
	{
        Vector3 delta = curPos - lastPos;
        // The rotation is one degree per pixel of horizontal movement, so moving 10 px right turns
        // -10 degrees.
        transform.RotateAround(transform.position, new Vector3(0, 1, 0), -delta.x);
    }
}
