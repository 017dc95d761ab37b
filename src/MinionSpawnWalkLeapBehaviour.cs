/*
 * A minion that spawns, walks toward the exit, leaps, then walks toward the exit again. Each state
 * reports back through OnStateEnded, which chooses and starts the next. Move, called by
 * MinionController, updates the current state.
 */
using UnityEngine;

public class MinionSpawnWalkLeapBehaviour : StateBasedMinionBehaviour
{
	public SpawnState _spawn;
	public WalkToExitState _walkBeforeLeap;
	public LeapState _leap;
	public WalkToExitState _walkAfterLeap;

	private State _currentState;

	public override void Awake()
	{
		base.Awake();

		// initialize states
		_spawn.InitializeState(gameObject, "spawn", this);
		_walkBeforeLeap.InitializeState(gameObject, "walkBeforeLeap", this);
		_leap.InitializeState(gameObject, "leap", this);
		_walkAfterLeap.InitializeState(gameObject, "walkAfterLeap", this);
		_currentState = _spawn;
	}

	public override void InitializeMinion(Bounds insideArea)
	{
		base.InitializeMinion(insideArea);

		_currentState = _spawn;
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

		if (state == _spawn)
		{
			_currentState = _walkBeforeLeap;
		}
		else if (state == _walkBeforeLeap)
		{
			_currentState = _leap;
		}
		else if (state == _leap)
		{
			_currentState = _walkAfterLeap;
		}

		// After walkAfterLeap ends, no branch matches, so that state is simply started again.
		_currentState.StartState();
	}
}
