/*
 * A minion that spawns, walks to the nearest Checkpoint in the scene and then disappears. It then
 * hands itself to GameManager.DestroyEnemy with the same arguments MinionController uses for an
 * escape. The target is fixed once in InitializeMinion, and OnStateEnded advances the states in
 * that order.
 */
using UnityEngine;

public class MinionSpawnCheckpointDisappearBehaviour : StateBasedMinionBehaviour
{
	public SpawnState	 _spawnState;
	public WalkToTargetState _walkToTarget;
	public DisappearState    _disappear;

	private State        _currentState;

	public override void Awake()
	{
		base.Awake();

		// initialize states
		_spawnState.InitializeState(gameObject, "spawn", this);
		_walkToTarget.InitializeState(gameObject, "walkToTarget", this);
		_disappear.InitializeState(gameObject, "disappear", this);

		_currentState = _spawnState;
	}

	public override void InitializeMinion(Bounds insideArea)
	{
		base.InitializeMinion(insideArea);

		_currentState = _spawnState;
		_currentState.StartState();

		// find closest checkpoint
		Checkpoint[] checkpoints = FindObjectsOfType<Checkpoint>();
		Checkpoint closestPoint = null;
		float distance = 9999999f;
		foreach (Checkpoint checkpoint in checkpoints)
		{
			float newDistance = (checkpoint.transform.position - transform.position).sqrMagnitude;
			if (newDistance < distance)
			{
				closestPoint = checkpoint;
				distance = newDistance;			
			}
		}

		_walkToTarget.SetTarget(closestPoint.transform.position);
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
			_currentState = _walkToTarget;
		}
		else if (state == _walkToTarget)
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
