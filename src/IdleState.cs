/*
 * Holds the idle animation for a random time between _minIdleTime and _maxIdleTime, then reports
 * the end to the owning behaviour.
 */
using UnityEngine;

[System.Serializable]
public class IdleState : State {

	float _timer;
	public float _minIdleTime = 1.0f;
	public float _maxIdleTime = 2.0f;

	public override void StartState ()
	{
		base.StartState ();

		_timer = Random.Range (_minIdleTime, _maxIdleTime);
		_minion.BroadcastMessage ("PlayAnimation", "idle");
	}
	
	public override void UpdateState ()
	{
		base.UpdateState ();
		
		_timer -= Time.deltaTime;
		
		
		if (_timer <= 0) 
		{
			_minionBehaviour.OnStateEnded (this, _id);	
		}
		
	}
}
