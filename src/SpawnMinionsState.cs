/*
 * A spawn state whose spawn step creates _spawnCount minions fanned out in front of the caster.
 * Each minion stands _spawnDistance away, within ±_spawnAngle of the caster's heading, and gets
 * the heading stored at state start. Each is marked as not counting toward progress, gets the
 * caster's exit if it walks to exits, and triggers the optional callback, effect and sound.
 */
using UnityEngine;
using System;

[System.Serializable]
public class SpawnMinionsState : SpawnSomethingState {

	public GameObject _spawnedMinion;
	public float _zOffset;

	public float _spawnDistance;
	public float _spawnAngle;
	public int _spawnCount;
	public GameObject _spawnMinionEffect;
	public AudioClip _spawnAudio;

	public Quaternion _startRotation;

	GameManager _gameManager;

	Action<GameObject> _minionSpawnedCallback;

	public override void InitializeState (GameObject minion, object id, StateBasedMinionBehaviour minionBehaviour)
	{
		base.InitializeState (minion, id, minionBehaviour);

		_gameManager = UnityEngine.Object.FindObjectOfType<GameManager>();
	}

	public override void StartState ()
	{
		base.StartState ();

		// Stored at state start, so a whole batch faces the caster's heading from that moment even
		// if the caster turns during the wait.
		_startRotation = _minion.transform.rotation;
	}


	public void SetCalledOnSpawnedMinion(Action<GameObject> minionSpawnedCallback)
	{
		_minionSpawnedCallback = minionSpawnedCallback;
	}
	
	public override void SpawnSomething ()
	{
		for (int i = 0; i < _spawnCount; ++i) {
			
			float spawnAngle = UnityEngine.Random.Range (-_spawnAngle, _spawnAngle);
			
			// With angle 30 and distance 2, each minion lands 2 units out, at a random bearing
			// between -30 and +30 degrees around up from the caster's forward.
			Vector3 spawnPos = _minion.transform.position + _minion.transform.rotation * Quaternion.AngleAxis(spawnAngle, Vector3.up) * new Vector3(0,0,_spawnDistance);

			spawnPos.y += _zOffset;
			
			GameObject go = _gameManager.SpawnEnemy(_spawnedMinion, spawnPos, _startRotation);

			// The callback runs before _countAsProgress and the exit are set below.
			if(_minionSpawnedCallback != null)
			{
				_minionSpawnedCallback(go);
			}

			BaseMinionBehaviour behaviour = go.GetComponent<BaseMinionBehaviour>();
			behaviour._countAsProgress = false;
			if(behaviour is IWalkToExit)
			{
				IWalkToExit iWalk = (IWalkToExit) behaviour;
				iWalk.SetExit(_minionBehaviour.GetExitPosition());
			}
			
			if(_spawnMinionEffect != null)
			{
				GameObject.Instantiate(_spawnMinionEffect, spawnPos, _startRotation);
			}
			
			if(_spawnAudio != null)
			{
				MiniSoundManager.PlayClip(_spawnAudio, VolumeController.ControllerType.SOUND, true, true);
			}
		}
	}
}
