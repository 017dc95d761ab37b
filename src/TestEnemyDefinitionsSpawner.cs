/*
 * Debug spawner that releases the scripted enemies one at a time. A new enemy is only considered
 * once the previous one is destroyed or inactive, and then after a countdown of
 * _timeBetweenEnemies. Each enemy is placed at a random point on the bottom face of the first
 * entry box and pointed at a random exit. OnGUI labels the enemy currently on screen.
 */
using UnityEngine;
using System;
public class TestEnemyDefinitionsSpawner : BaseWaveSpawner
{
	public ScriptedEnemyDefinitions _enemies;
	
	/// <summary>
	/// Counts down to the next spawn; it is refilled after each spawn.
	/// </summary>
	private float _timer;
	public float _timeBetweenEnemies = 2;
	private bool _isRunning;
	/// <summary>
	/// While this object exists and is active, no other enemy is spawned.
	/// </summary>
	private GameObject _currentEnemyObject;
	private int _currentEnemy;

    public override void Awake()
    {
        base.Awake();
    }
	
	public override void StartWave()
	{
		base.StartWave();
		// The first enemy also waits one full interval.
		_timer = _timeBetweenEnemies;
		_currentEnemy = 0;
		_isRunning = true;
	}
	
	public override void UpdateSpawner (float seconds, GameManager manager)
	{
		base.UpdateSpawner(seconds, manager);
		// Unity's null comparison also treats destroyed objects as null, so a destroyed enemy lets
		// spawning resume.
		if (_currentEnemyObject != null && _currentEnemyObject.activeSelf)
			return;
		// The countdown uses Time.deltaTime, not the seconds argument.
		_timer -= Time.deltaTime;
		if (_timer <= 0 && _currentEnemy < GetTotalEnemyCount())
		{
			Vector3 spawningPos;
			Quaternion spawningRot;
			
			// The outputs of this call are replaced below with a point from entry box 0.
			manager.GetNextEnemyPosition(out spawningPos, out spawningRot);			
			var entry = this.GetEntry(0);
			spawningRot = entry.transform.rotation;
			Vector3 spawningPoint = entry.transform.position;
			// Half-extents of the entry box in world units: half the box size times the transform's
			// local scale, per axis.
			Vector3 extents = 0.5f * new Vector3(entry.size.x * entry.transform.localScale.x, entry.size.y * entry.transform.localScale.y, entry.size.z * entry.transform.localScale.z);
			// x and z are random within the box and y is at its bottom face. For example, size
			// (4,2,6) at scale 1 gives extents (2,1,3), so x is in [-2,2], y is -1 and z is in
			// [-3,3], rotated by the entry's rotation.
			Vector3 basePosition = new Vector3(UnityEngine.Random.Range(-extents.x, extents.x), -extents.y, UnityEngine.Random.Range(-extents.z, extents.z));		
			spawningPos = spawningPoint + entry.transform.rotation * basePosition;
			
			GameObject next = manager.SpawnEnemy(_enemies._enemies[_currentEnemy], spawningPos, spawningRot);
			_currentEnemyObject = next;
			// Only enemies with an IWalkToExit component get an exit target.
			IWalkToExit walk = next.GetComponent(typeof(IWalkToExit)) as IWalkToExit;
			if (walk != null)
				walk.SetExit(this.GetRandomExit().transform.position);
				
			//Preparing the next enemy
			_timer = _timeBetweenEnemies;
			_currentEnemy++;
		}
	}
	
	public override int GetTotalEnemyCount ()
	{
		return _enemies._enemies.Length;
	}
	
	public void OnGUI()
	{
		if (!_isRunning)
			return;
		// _currentEnemy has already been advanced past the spawned enemy, so it is that enemy's
		// 1-based number.
		if (_currentEnemyObject != null)
			GUI.Label(new Rect(10, 100, 200, 80), "Enemy (" + _currentEnemy + "/" + _enemies._enemies.Length +"): \n" + _enemies._enemies[_currentEnemy - 1].name);
	}
}
