/*
 * Walks straight while turning toward the target from SetTarget at up to _angleSpeedPerSecond
 * degrees per second. The state ends within _tolerance of the target or when the timed walk runs
 * out.
 */
using UnityEngine;

[System.Serializable]
public class WalkToTargetState : WalkStraightState {

	public float _angleSpeedPerSecond = 60;
	public float _tolerance = 0.5f;

	Vector3 _target;

	public void SetTarget(Vector3 target)
	{
		_target = target;

	}

	public Vector3 GetTarget()
	{
		return _target;
	}

	public override void UpdateState ()
	{
		base.UpdateState ();
		// The timed walk has just ended this state; it is not ended a second time below.
		if (!_loop && _walkTime <= 0)
			return;
		
		Quaternion rot = _minion.transform.rotation;
		Vector3 toExit = _target - _minion.transform.position;
		toExit.Normalize ();
		Quaternion lookRot = Quaternion.LookRotation (toExit);

		_minion.transform.rotation = Quaternion.RotateTowards (rot, lookRot, _angleSpeedPerSecond * Time.deltaTime);



		// Comparing squared values avoids a square root. The default tolerance of 0.5 means within
		// half a unit.
		if ((_target - _minion.transform.position).sqrMagnitude < _tolerance * _tolerance) {

			Debug.Log("Target reached");
			_minionBehaviour.OnStateEnded(this, _id);



		}
		

	}
}
