/*
 * Adds steering to the straight walk: after each step the heading turns toward the exit by at most
 * _angleSpeedPerSecond degrees per second.
 */
using UnityEngine;

[System.Serializable]
public class WalkToExitState : WalkStraightState {

	public float _angleSpeedPerSecond = 60;

	public override void UpdateState ()
	{
		base.UpdateState ();
		
		Quaternion rot = _minion.transform.rotation;
		Vector3 toExit = _minionBehaviour.GetExitPosition () - _minion.transform.position;
		toExit.Normalize ();
		Quaternion lookRot = Quaternion.LookRotation (toExit);
		
		_minion.transform.rotation = Quaternion.RotateTowards (rot, lookRot, _angleSpeedPerSecond * Time.deltaTime);
	}
}
