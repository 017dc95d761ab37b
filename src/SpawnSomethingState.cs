/*
 * A two-phase timed state. It plays its animation, effect and sound, waits _beforeSpawnTime, calls
 * the subclass's SpawnSomething once, waits _afterSpawnTime and then reports its end.
 */
using UnityEngine;

[System.Serializable]
public abstract class SpawnSomethingState : State {

	public float _beforeSpawnTime;
	public float _afterSpawnTime;
	public string _animation;

	float _timer;

	/// <summary>
	/// This nested enum shadows the State base class inside this type, so the State field below
	/// holds the phase.
	/// </summary>
	enum State
	{
		BEFORE_SPAWN,
		AFTER_SPAWN
	}

	State _state;

	public GameObject _spawnEffect;
	public AudioClip _spawnSound;

	public override void StartState ()
	{
		base.StartState ();

		_state = State.BEFORE_SPAWN;

		_timer = _beforeSpawnTime;
		
		_minion.BroadcastMessage ("PlayAnimation", _animation);

		if (_spawnEffect != null) {
			GameObject.Instantiate (_spawnEffect, _minion.transform.position, _minion.transform.rotation);
		}
		
		if (_spawnSound != null) {
			MiniSoundManager.PlayClip( _spawnSound, VolumeController.ControllerType.SOUND, true, true );
		}
	}

	public override void UpdateState ()
	{
		base.UpdateState ();
		
		_timer -= Time.deltaTime;

		if (_timer <= 0) {

			if(_state == State.BEFORE_SPAWN)
			{
				// Any negative leftover time is dropped here. A zero _beforeSpawnTime spawns on
				// the first update.
				_timer = _afterSpawnTime;
				SpawnSomething();
				_state = State.AFTER_SPAWN;
			}
			else
			{
				_minionBehaviour.OnStateEnded (this, _id);	
			}
		}
	}

	public abstract void SpawnSomething();
}
