/*
 * A timed state that plays the disappear animation, an optional effect and an optional sound when
 * it starts. It then sinks the minion by _moveDownDistance over _disappearTime and reports its end
 * to the owning behaviour.
 */
using UnityEngine;

[System.Serializable]
public class DisappearState : State {

	float _timer;

	public float _disappearTime;
	public float _moveDownDistance;
	public GameObject _disappearEffect;
	public string _animation = "disappear";
	public AudioClip _disappearSound;

	public override void StartState ()
	{
		base.StartState ();

		_timer = _disappearTime;
		
		_minion.BroadcastMessage ("PlayAnimation", _animation);
		
		if (_disappearEffect != null) {
			GameObject.Instantiate (_disappearEffect, _minion.transform.position, _minion.transform.rotation);
		}
		
		if (_disappearSound != null) {
			MiniSoundManager.PlayClip( _disappearSound, VolumeController.ControllerType.SOUND, true, true );
		}
	}
	
	public override void UpdateState ()
	{
		base.UpdateState ();
		
		_timer -= Time.deltaTime;
		
		// Speed is distance over duration, so 2 units over 0.5 s sinks at 4 units per second.
		// _disappearTime must be non-zero.
		float moveDownSpeed = _moveDownDistance / _disappearTime;
		
		Vector3 pos = _minion.transform.position;
		
		// Rotating the offset by the minion's rotation sinks it along its own down axis, not world
		// down.
		pos += _minion.transform.rotation * new Vector3(0,-moveDownSpeed * Time.deltaTime,0);
		
		_minion.transform.position = pos;
		
		if (_timer <= 0) 
		{
			_minionBehaviour.OnStateEnded (this, _id);
			
		}		
	}
}
