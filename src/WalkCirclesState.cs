/*
 * Moves a center point straight along the heading from state start while the minion circles it at
 * radius _circleExtender, facing along the circle. Unless _loop is set, the state ends after a
 * random walk time.
 */
using UnityEngine;

[System.Serializable]
public class WalkCirclesState : State {

	public float _walkTimeMin;
	public float _walkTimeMax;
	public float _circleExtender;
	public float _walkSpeedMin;
	public float _walkSpeedMax;
	public float _circleSpeedMin;
	public float _circleSpeedMax;

	float _walkTime;
	float _walkSpeed;
	float _circleSpeed;
	/// <summary>
	/// Not reset in StartState, so the orbit angle carries over between activations.
	/// </summary>
	float _angle;

	Quaternion _startDirection;

	Vector3 _currentPosition;

	public override void StartState ()
	{
		base.StartState ();

		_currentPosition = _minion.transform.position;
		_startDirection = _minion.transform.rotation;

		_walkTime = Random.Range(_walkTimeMin, _walkTimeMax);
		_walkSpeed = Random.Range(_walkSpeedMin, _walkSpeedMax);
		_circleSpeed = Random.Range(_circleSpeedMin, _circleSpeedMax);
		
	}
	
	public override void UpdateState ()
	{
		base.UpdateState ();



		_currentPosition += _startDirection * Vector3.forward * _walkSpeed * Time.deltaTime;
			
		_angle += _circleSpeed * Time.deltaTime;
		Quaternion rot = Quaternion.AngleAxis (_angle, Vector3.up);
		
		// The extra 90-degree turn places the minion at right angles to rot's forward. At angle 0
		// the offset is +x times the radius.
		Vector3 forward = Quaternion.AngleAxis (90, Vector3.up) * rot * Vector3.forward;
		forward *= _circleExtender;
			
		Vector3 circlePosition = _currentPosition + forward;

		_minion.transform.position = circlePosition;

		// At angle 0 a positive speed moves the minion toward -z, and rot turned 180 degrees faces
		// that way, so the minion faces along its direction of travel.
		if (_circleSpeed < 0) {
			_minion.transform.rotation = rot * Quaternion.AngleAxis (0, Vector3.up);
		} else {
			_minion.transform.rotation = rot * Quaternion.AngleAxis (180, Vector3.up);

		}

		if (!_loop) {
			_walkTime -= Time.deltaTime;
			
			if (_walkTime <= 0) {
				
				_minionBehaviour.OnStateEnded (this, _id);	
			}
		}

	}
}
