/*
 * A minion that spawns, walks toward the exit, then repeats a cycle of preparing, spawning further
 * minions and waiting. OnStateEnded chooses and starts each next state, and waitAfterSpawn leads
 * back to prepareSpawn.
 */
using UnityEngine;

public class MinionWalkSpawnMinionBehaviour : StateBasedMinionBehaviour
{
	public SpawnState _spawn;
	public WalkToExitState _walkToExit;

	public PrepareEffectState _prepareSpawn;
	public SpawnMinionsState _spawnMinions;
	public IdleState _waitAfterSpawn;

	private State _currentState;

	public override void Awake()
	{
		base.Awake();

		// initialize states
		_spawn.InitializeState(gameObject, "spawn", this);
		_walkToExit.InitializeState(gameObject, "walkToExit", this);
		_prepareSpawn.InitializeState(gameObject, "prepareSpawn", this);
		_spawnMinions.InitializeState(gameObject, "spawnMinions", this);
		_waitAfterSpawn.InitializeState(gameObject, "waitAfterSpawn", this);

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
		// The current state is updated before, not after, the base Move.
		_currentState.UpdateState();
		base.Move();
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
			_currentState = _prepareSpawn;
		}
		else if (state == _prepareSpawn)
		{
			_currentState = _spawnMinions;
		}
		else if (state == _spawnMinions)
		{
			_currentState = _waitAfterSpawn;
		}
		else if (state == _waitAfterSpawn)
		{
			_currentState = _prepareSpawn;
		}

		_currentState.StartState();
	}
}
