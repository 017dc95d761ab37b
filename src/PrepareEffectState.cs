/*
 * Plays the prepare animation and an optional sound for _prepareTime seconds. Once
 * _timeBeforeEffect has passed it spawns the optional effect once, and then the state ends.
 */
using UnityEngine;

[System.Serializable]
public class PrepareEffectState : State {

	float _timer;
	public float _prepareTime = 2.0f;
	public float _timeBeforeEffect = 1.0f;
	public GameObject _prepareEffect;
	public AudioClip _prepareSound;
	public string _animation = "prepare_arrow";

	public override void StartState ()
	{
		base.StartState ();
		
		_timer = _prepareTime;
		
		_minion.BroadcastMessage ("PlayAnimation", _animation);
		
		if (_prepareSound != null) {
			MiniSoundManager.PlayClip (_prepareSound, VolumeController.ControllerType.SOUND, true, true);
		}
	}
	
	public override void UpdateState ()
	{
		base.UpdateState ();
		
		_timer -= Time.deltaTime;
		
		// This holds only in the frame where the timer crosses the threshold. With 2 and 1, the
		// effect spawns once, when the timer passes 1.0.
		if (_timer + Time.deltaTime > _prepareTime - _timeBeforeEffect && _timer <= _prepareTime - _timeBeforeEffect && _prepareEffect != null) {
			GameObject.Instantiate (_prepareEffect, _minion.transform.position, _minion.transform.rotation);
		}
		
		if (_timer <= 0) 
		{
			_minionBehaviour.OnStateEnded (this, _id);
		}
		
	}
}
