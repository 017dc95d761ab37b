/*
 * Moves the minion forward at _leapSpeed while its jump animation plays, for as long as it takes
 * to cover a random distance, then ends.
 */
using UnityEngine;

[System.Serializable]
public class LeapState : State {
	
	public float _minLeapDistance = 2;
	public float _maxLeapDistance = 4;
	public float _leapSpeed = 3;
	public string _animation = "jump";
	float _timer;
	
	public override void StartState ()
	{
		base.StartState ();
		
		float distance = Random.Range (_minLeapDistance, _maxLeapDistance);
		
		// The duration is distance over speed, so a 3-unit leap at speed 3 lasts one second.
		_timer = distance / _leapSpeed;
		
		_minion.BroadcastMessage ("PlayAnimation", _animation);
		
	}
	
	public override void UpdateState ()
	{
		base.UpdateState ();
		
		// Angriffslogik
		Vector3 pos = _minion.transform.position;
		pos += _minion.transform.rotation * Vector3.forward * _leapSpeed * Time.deltaTime;
		_minion.transform.position = pos;
		
		_timer -= Time.deltaTime;
		
		if (_timer <= 0) 
		{
			_minionBehaviour.OnStateEnded (this, _id);
		}
		
	}
}
