/*
 * A minion that spawns, walks toward the exit, then loops through preparing a shot, firing an
 * arrow and waiting. OnStateEnded picks and starts the next state, and Move updates the current
 * one.
 */
using UnityEngine;

public class MinionWalkShootBehaviour : StateBasedMinionBehaviour
{
	public SpawnState _spawn;
	public WalkToExitState _walkToExit;

	public PrepareEffectState _prepareShoot;
	public FireArrowState _shoot;
	public IdleState _waitAfterShoot;

	private State _currentState;

	public override void Awake()
	{
		base.Awake();

		// initialize states
		_spawn.InitializeState(gameObject, "spawn", this);
		_walkToExit.InitializeState(gameObject, "walk", this);
		_prepareShoot.InitializeState(gameObject, "prepare", this);
		_shoot.InitializeState(gameObject, "shoot", this);
		_waitAfterShoot.InitializeState(gameObject, "waitAfterShoot", this);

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
			_currentState = _walkToExit;
		}
		else if (state == _walkToExit)
		{
			// Reaching the end of the walk only ends the approach; from then on the minion stays
			// in the shooting cycle.
			_currentState = _prepareShoot;
		}
		else if (state == _prepareShoot)
		{
			_currentState = _shoot;
		}
		else if (state == _shoot)
		{
			_currentState = _waitAfterShoot;
		}
		else 
		{
			// This branch catches the end of the wait, so the wait leads back to prepare and the
			// cycle repeats.
			_currentState = _prepareShoot;
		}

		_currentState.StartState();
	}
}
