/*
 * Runs a minion through a fixed chain of states: spawn, walk toward the exit, wait, leap, wait
 * again, then walk toward the exit. Each state reports back through OnStateEnded, which picks the
 * next state and starts it. Move, called by MinionController, updates whichever state is current.
 */
using UnityEngine;

public class MinionLeapBehaviour : StateBasedMinionBehaviour
{
	public SpawnState _spawn;
	public WalkToExitState _walk;
	public IdleState _waitBeforeLeap;

	public LeapState _leap;
	public IdleState _waitAfterLeap;

	public WalkToExitState _walkAfterLeap;


	private State _currentState;

	public override void Awake()
	{
		base.Awake();

		// initialize states
		_spawn.InitializeState(gameObject, "spawn", this);
		_walk.InitializeState(gameObject, "walk", this);
		_waitBeforeLeap.InitializeState(gameObject, "walkBeforeLeap", this);
		_leap.InitializeState(gameObject, "leap", this);
		_waitAfterLeap.InitializeState(gameObject, "waitAfterLeap", this);
		_walkAfterLeap.InitializeState(gameObject, "walkAfterLeap", this);

		// InitializeMinion resets to spawn and starts it, so a reused minion begins the chain
		// again.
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
			_currentState   = _walk;
		}
		else if (state == _walk)
		{
			_currentState   = _waitBeforeLeap;
		}
		else if (state == _waitBeforeLeap)
		{
			_currentState   = _leap;
		}
		else if (state == _leap)
		{
			_currentState   = _waitAfterLeap;
		}
		else if (state == _waitAfterLeap)
		{
			_currentState   = _walkAfterLeap;
		}

		// When walkAfterLeap ends, no branch matches, so that same state is started again.
		_currentState.StartState();
	}
}
