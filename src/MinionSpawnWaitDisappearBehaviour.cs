/*
 * A minion that spawns, idles, then disappears and is handed to GameManager.DestroyEnemy with the
 * same arguments MinionController uses for an escape. OnStateEnded moves it through those three
 * states in order and starts each one, and Move updates the current state.
 */
using UnityEngine;

public class MinionSpawnWaitDisappearBehaviour : StateBasedMinionBehaviour
{
	public SpawnState _spawnState;
	public IdleState _idle;
	public DisappearState    _disappear;

	private State      _currentState;

	public override void Awake()
	{
		base.Awake();

		// initialize states
		_spawnState.InitializeState(gameObject, "spawn", this);
		_idle.InitializeState(gameObject, "idle", this);
		_disappear.InitializeState(gameObject, "disappear", this);

		_currentState = _spawnState;
	}

	public override void InitializeMinion(Bounds insideArea)
	{
		base.InitializeMinion(insideArea);

		// Resetting to spawn here lets a reused minion start over.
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
			_currentState = _idle;
		}
		else if (state == _idle)
		{
			_currentState = _disappear;
		}
		else if (state == _disappear)
		{
			_gameManager.DestroyEnemy(this, transform.position, true, 0f);
		}

		_currentState.StartState();
	}
}
