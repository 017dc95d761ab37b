/*
 * A minion that spawns and then alternates between walking straight and walking toward the exit,
 * switching each time the current state ends. OnStateEnded picks and starts the next state, and
 * Move updates the current one.
 */
using UnityEngine;

public class MinionSpawnWalkBehaviour : StateBasedMinionBehaviour
{
	public SpawnState _spawnState;

	public WalkStraightState _walkStraight;
	public WalkToExitState _walkState;

	private State _currentState;

	public override void Awake()
	{
		base.Awake();

		// initialize states
		_spawnState.InitializeState(gameObject, "spawn", this);
		_walkStraight.InitializeState(gameObject, "walkStraight", this);
		_walkState.InitializeState(gameObject, "walk", this);

		_currentState = _spawnState;
	}

	public override void InitializeMinion(Bounds insideArea)
	{
		base.InitializeMinion(insideArea);

		_currentState = _spawnState;
		_currentState.StartState();
	}

	public override void Move()
	{
		base.Move();

		_currentState.UpdateState();
	}

	public override void OnStateEnded(State state, object stateId)
	{
		base.OnStateEnded(state, stateId);

		if (state == _spawnState)
		{
			_currentState = _walkStraight;
		}
		else if (state == _walkStraight)
		{
			_currentState = _walkState;
		}
		else if (state == _walkState)
		{
			// Returning to the straight walk closes the loop, so the pair repeats until the minion
			// dies or is removed.
			_currentState = _walkStraight;
		}

		_currentState.StartState();
	}
}
