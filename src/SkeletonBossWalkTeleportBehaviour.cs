/*
 * Runs a boss that spawns and then zigzags toward the exit through random waypoints. On a hit
 * where the base handling returns false, it jumps back to its start and respawns there. On escape
 * it calls LooseLife and a sonar, and it spawns a replacement at the start that keeps the exit and
 * the remaining life points.
 */
using UnityEngine;

public class SkeletonBossWalkTeleportBehaviour : StateBasedMinionBehaviour {

	public SpawnState _spawn;
	public WalkToTargetState _walkToTarget;

	public float _minZigLength;
	public float _maxZigLength;
	public float _minSideZig;
	public float _maxSideZig;

	Quaternion _startRotation;

	public GameObject _skeletonBossPrefab;
	public GameObject _disappearEffect;

	State _currentState;

	public override void Awake () {
		base.Awake ();
		
		_spawn.InitializeState (gameObject, "spawn", this);
		_walkToTarget.InitializeState (gameObject, "walktotarget", this);
		
		_currentState = _spawn;
		
	}
	
	public override void InitializeMinion(Bounds insideArea)
	{
		base.InitializeMinion (insideArea);
		
		_currentState = _spawn;
		_currentState.StartState ();

		// This is taken after spawn has applied its random turn. _startPosition, by contrast, was
		// stored by the base before spawn pushed the minion forward.
		_startRotation = transform.rotation;
	}
	
	public override void Move () {
		base.Move ();
		
		_currentState.UpdateState ();
	}

	public override bool OnHit (Vector3 position)
	{
		var res = base.OnHit (position);

		if (res == false)
		{
			// Bossskelett ist verwundbar, springt in neue Ecke
			if(_disappearEffect != null)
			{
				Instantiate(_disappearEffect, transform.position, transform.rotation);
			}

			// Restarting spawn from _startPosition applies a fresh random forward offset and turn,
			// so each reset lands somewhere new.
			transform.position = _startPosition;
			_currentState = _spawn;
			_spawn.StartState();

			if(_disappearEffect != null)
			{
				// The effect is spawned again here, so both the old spot and the new spot are
				// marked.
				Instantiate(_disappearEffect, transform.position, transform.rotation);
			}
		}

		return res;
	}

	public override void OnEscape()
	{
		_gameManager.LooseLife ();
		_gameManager.ShowSonar(transform.position);

		// The replacement does not count as progress. base.OnEscape runs only after the
		// replacement exists.
		var go = _gameManager.SpawnEnemy(_skeletonBossPrefab, _startPosition, _startRotation);
		var skeletonBehaviour = go.GetComponent<SkeletonBossWalkTeleportBehaviour>();
		skeletonBehaviour._countAsProgress = false;
		skeletonBehaviour.SetExit(_exitPosition);
		skeletonBehaviour._curLifePoints = _curLifePoints;

		base.OnEscape ();
	}

	void SetupNextTarget()
	{
		// Bestimmung der Ziele
		float distance = Random.Range (_minZigLength, _maxZigLength);
		float sideDist = Random.Range (_minSideZig, _maxSideZig);
		
		Vector3 straight = GetExitPosition() - gameObject.transform.position;
		straight.Normalize ();
		
		Vector3 straightRot = Quaternion.AngleAxis (90, Vector3.up) * straight;
		
		straight = straight * distance;
		straight += straightRot * sideDist;
		
		_walkToTarget.SetTarget (gameObject.transform.position + straight);
	}
	
	public override void OnStateEnded(State state, object stateId)
	{
		base.OnStateEnded (state, stateId);
		
		if(state == _spawn)
		{
			_currentState = _walkToTarget;
			
			SetupNextTarget();
		}
		else if(state == _walkToTarget)
		{
			_currentState = _walkToTarget;
			
			SetupNextTarget();
		}
		
		_currentState.StartState ();
	}

}
