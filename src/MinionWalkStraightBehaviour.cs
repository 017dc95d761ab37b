/*
 * A minion that spawns and then walks straight; OnStateEnded starts the walk when spawning ends.
 */
using UnityEngine;

public class MinionWalkStraightBehaviour : StateBasedMinionBehaviour
{
	public SpawnState _spawnState;
	public WalkStraightState _walkState;

	private State _currentState;

	public override void Awake()
	{
		base.Awake();

		// initialize states
		_spawnState.InitializeState(gameObject, "spawn", this);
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

		// Only the end of spawn is handled. When the walk ends, nothing new is started, and the
		// walk stays the current state.
		if (state == _spawnState)
		{
			_currentState = _walkState;
			_walkState.StartState();
		}
	}
}
