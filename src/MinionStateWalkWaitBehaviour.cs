/*
 * A minion with no spawn phase that alternates between idling and walking straight, starting in
 * idle.
 */
using UnityEngine;

public class MinionStateWalkWaitBehaviour : StateBasedMinionBehaviour
{
	public IdleState    _idleState;
	public WalkStraightState _walkState;

	private State _currentState;

	public override void Awake()
	{
		base.Awake();

		// initialize states
		_idleState.InitializeState(gameObject, "idle", this);
		_walkState.InitializeState(gameObject, "walk", this);

		_currentState = _idleState;

        // Starting here, and again in InitializeMinion, means idle runs even before the minion is
        // initialized.
        _currentState.StartState();
	}

	public override void InitializeMinion(Bounds insideArea)
	{
		base.InitializeMinion(insideArea);

		_currentState = _idleState;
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

		// The test uses the current state rather than the one that ended, so any ended state flips
		// idle to walk or walk to idle.
		if (_currentState == _idleState)
		{
			_currentState   = _walkState;
		}
		else
		{
			_currentState   = _idleState;
		}

		_currentState.StartState();
	}
}
