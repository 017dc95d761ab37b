/*
 * Turns the minion toward the exit at _turnSpeed degrees per second while its animation plays. If
 * _endStateWhenFinished is set, the state ends within one degree of the exit heading. Otherwise it
 * ends after a random time.
 */
using UnityEngine;

public class TurnToExitState : State {

	float _timer;
	public float _minTime = 1.0f;
	public float _maxTime = 2.0f;
	public float _turnSpeed = 1.0f;
	public bool _endStateWhenFinished = false;
	public string _animation = "idle";

	public override void StartState ()
	{
		base.StartState ();
		
		_timer = Random.Range (_minTime, _maxTime);
		_minion.BroadcastMessage ("PlayAnimation", _animation);
	}
	
	public override void UpdateState ()
	{
		base.UpdateState ();

		Quaternion rot = _minion.transform.rotation;

		Vector3 toExit = _minionBehaviour.GetExitPosition () - _minion.transform.position;
		toExit.Normalize ();

		Quaternion lookRot = Quaternion.LookRotation (toExit);

		rot = Quaternion.RotateTowards (rot, lookRot, _turnSpeed * Time.deltaTime);

		_minion.transform.rotation = rot;

		if (_endStateWhenFinished) {

			// In this mode the timer is never decremented, so only this angle check can end the
			// state.
			float angle = Quaternion.Angle(lookRot, rot);

			if(angle < 1.0f)
			{
				_minionBehaviour.OnStateEnded (this, _id);
			}

		} else {

			_timer -= Time.deltaTime;
			
			if (_timer <= 0) {
				_minionBehaviour.OnStateEnded (this, _id);
			}
		}


		
	}
}
