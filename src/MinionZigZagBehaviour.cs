/*
 * Spawns a minion, then walks it through an endless chain of random waypoints that zigzag toward
 * the exit. Whenever spawn or a walk segment ends, OnStateEnded computes a new target from the
 * current position before it restarts the walk state. Move only ticks whichever state is current.
 */
using UnityEngine;

public class MinionZigZagBehaviour : StateBasedMinionBehaviour {

	public SpawnState _spawnState;
	public WalkToTargetState _walkToTarget;

	public float _minZigLength;
	public float _maxZigLength;
	public float _minSideZig;
	public float _maxSideZig;

	State _currentState;
	
	public override void Awake () {
		base.Awake ();
		
		_spawnState.InitializeState (gameObject, "spawn", this);
		_walkToTarget.InitializeState (gameObject, "walkToTarget", this);
		
		_currentState = _spawnState;
		
	}
	
	public override void InitializeMinion(Bounds insideArea)
	{
		base.InitializeMinion (insideArea);
		
		_currentState = _spawnState;
		_currentState.StartState ();
	}
	
	public override void Move () {
		base.Move ();
		
		_currentState.UpdateState ();
	}


	/// <summary>
	/// The waypoint is a random distance along the direction to the exit, plus a random side offset
	/// turned 90 degrees around world up. Distance 3 and side -1 land 3 units toward the exit and 1
	/// unit to its left.
	/// </summary>
	void SetupNextTarget()
	{
		// Bestimmung der Ziele
		float distance = Random.Range (_minZigLength, _maxZigLength);
		float sideDist = Random.Range (_minSideZig, _maxSideZig);

		Vector3 straight = GetExitPosition () - gameObject.transform.position;
		straight.Normalize ();
		
		Vector3 straightRot = Quaternion.AngleAxis (90, Vector3.up) * straight;

		straight = straight * distance;
		straight += straightRot * sideDist;

		_walkToTarget.SetTarget (gameObject.transform.position + straight);
	}
	
	public override void OnStateEnded(State state, object stateId)
	{
		base.OnStateEnded (state, stateId);
		
		if(state == _spawnState)
		{
			_currentState = _walkToTarget;

			// The target is set before StartState, so the walk steers toward the new waypoint from
			// its first tick.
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
