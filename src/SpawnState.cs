/*
 * Places a new minion. It pushes the minion forward by a random offset, turns it by a random angle
 * and plays the spawn animation, effect and sound. When _moveUpDistance is non-zero, it also
 * slides the minion into the final spot over _spawnTime before ending.
 */
using UnityEngine;

[System.Serializable]
public class SpawnState : State {

	public float _spawnTime;
	public float _minStartOffset = 5.0f;
	public float _maxStartOffset = 10.0f;

	public float _minAngle;
	public float _maxAngle;

	float _timer;

	public GameObject _spawnEffect;
	public AudioClip _spawnSound;

	public float _moveUpDistance;
	Vector3 _startPos;
	Vector3 _endPos;
	
	public override void StartState ()
	{
		base.StartState ();

		_timer = _spawnTime;

		float startoffset = Random.Range (_minStartOffset, _maxStartOffset);

		// The offset follows the heading from before the random turn on the next line.
		_minion.transform.position = _minion.transform.position + _minion.transform.rotation * Vector3.forward * startoffset;
		_minion.transform.rotation = _minion.transform.rotation * Quaternion.AngleAxis (Random.Range (_minAngle, _maxAngle), Vector3.up);

		_minion.BroadcastMessage ("PlayAnimation", "spawn");

		if (_spawnEffect != null) {
			GameObject.Instantiate (_spawnEffect, _minion.transform.position, _minion.transform.rotation);
		}
		
		if (_spawnSound != null) {
			MiniSoundManager.PlayClip( _spawnSound, VolumeController.ControllerType.SOUND, true, true );
		}

		_endPos = _minion.transform.position;
		_startPos = _endPos;
		if (_moveUpDistance != 0) {
			// The start lies _moveUpDistance above the end along the minion's up axis, so a
			// positive value lowers the minion into place.
			_startPos = _endPos - _minion.transform.rotation * new Vector3(0,-_moveUpDistance,0);
		}
	}

	public override void UpdateState ()
	{
		base.UpdateState ();
		
		_timer -= Time.deltaTime;

		if (_moveUpDistance != 0) {
			
			// alpha runs from 0 at the start to 1 as the timer expires, so half the time gives the
			// midpoint.
			float alpha = 1.0F - _timer / _spawnTime;

			Vector3 pos = _startPos * (1.0F - alpha) + _endPos * alpha;

			_minion.transform.position = pos;

		}
		
		if (_timer <= 0) 
		{
			// Snaps to the exact end, because alpha can exceed 1 once the timer has gone negative.
			_minion.transform.position = _endPos;
			_minionBehaviour.OnStateEnded (this, _id);	
		}
	}
}
