/*
 * Runs a minion through spawn and then alternates between walking toward the exit and teleporting,
 * with no end. Awake binds each state to this object. InitializeMinion restarts spawn, Move ticks
 * the current state, and OnStateEnded starts the next state.
 */
using UnityEngine;

public class MinionWalkTeleportBehaviour : StateBasedMinionBehaviour {

	public SpawnState _spawn;
	public WalkToExitState _walk;
	public TeleportState _teleport;

	State _currentState;

	public override void Awake() {
		base.Awake ();

		_spawn.InitializeState (gameObject, "spawn", this);
		_walk.InitializeState (gameObject, "walk", this);
		_teleport.InitializeState (gameObject, "teleport", this);

		_currentState = _spawn;

	}

	public override void InitializeMinion (Bounds insideArea)
	{
		base.InitializeMinion (insideArea);

		_currentState = _spawn;
		_currentState.StartState ();
	}

	public override void Move () {
		base.Move ();

		_currentState.UpdateState ();
	}

	public override void OnStateEnded (State state, object stateId)
	{
		base.OnStateEnded (state, stateId);

		// The checks test the state that ended, not _currentState, so after a spawn only the walk
		// gets picked.
		if(state == _spawn)
		{
			_currentState = _walk;
		}
		if(state == _walk)
		{
			_currentState = _teleport;
		}
		if(state == _teleport)
		{
			_currentState = _walk;
		}

		_currentState.StartState ();
	}
}
