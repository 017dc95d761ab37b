/*
 * Walks the minion forward along its heading at a random speed. Unless _loop is set, the walk ends
 * after a random time, and subclasses steer the heading on top of it.
 */
using UnityEngine;

[System.Serializable]
public class WalkStraightState : State {

	public float _minWalkTime;
	public float _maxWalkTime;
	public float _minWalkSpeed;
	public float _maxWalkSpeed;

	protected float _walkTime;
	float _walkSpeed;

	public override void StartState ()
	{
		base.StartState ();

		_walkTime = Random.Range(_minWalkTime, _maxWalkTime);
		_walkSpeed = Random.Range(_minWalkSpeed, _maxWalkSpeed);
		_minion.BroadcastMessage ("PlayAnimation", "walk");
	}

	public override void UpdateState ()
	{
		base.UpdateState ();

		if (!_loop) {
			_walkTime -= Time.deltaTime;
		}

		if (!_loop && _walkTime <= 0) {
			
			_minionBehaviour.OnStateEnded (this, _id);
			
			// The return skips the move on the ending frame. Subclasses detect this same case by
			// checking _walkTime.
			return;
		}

		Vector3 pos = _minion.transform.position;
		pos += _minion.transform.rotation * Vector3.forward * (Time.deltaTime * _walkSpeed);
		_minion.transform.position = pos;
	}
}
