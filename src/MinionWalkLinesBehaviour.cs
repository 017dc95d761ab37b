/*
 * Makes a minion zigzag. After spawning, it walks sideways to one edge of a lane around its start
 * position, then a random distance forward, then to the other edge, and so on. A WalkState value
 * records the next leg, SetupNextTarget turns it into a target for the single WalkToTargetState,
 * and each end of that state asks for the following leg.
 */
using UnityEngine;

public class MinionWalkLinesBehaviour : StateBasedMinionBehaviour
{
	enum WalkState
	{
		DOWN,
		LEFT,
		LEFT_DOWN,
		RIGHT,
		RIGHT_DOWN
	}

	public SpawnState       _spawnState;
	public WalkToTargetState _walkToTarget;

	public float _minWalkDownLength;
	public float _maxWalkDownLength;

	private State _currentState;

	private WalkState _walkState;

	private Bounds _insideArea;

	private Quaternion _startRotation;

	/// <summary>
	/// Side targets sit this far on either side of the start x.
	/// </summary>
	public float _walkSideDistance;

	public override void Awake()
	{
		base.Awake();

		// initialize states
		_spawnState.InitializeState(gameObject, "spawn", this);
		_walkToTarget.InitializeState(gameObject, "walkToTarget", this);

		_currentState = _spawnState;
	}

	public override void InitializeMinion(Bounds insideArea)
	{
		base.InitializeMinion(insideArea);

		_walkState        = WalkState.DOWN;
		_insideArea       = insideArea;
		// The start rotation, with the start position the base keeps, fixes the lane all later
		// targets are measured from.
		_startRotation   = transform.rotation;

		_currentState = _spawnState;
		_currentState.StartState();
	}

	public override void Move()
	{
		base.Move();

		_currentState.UpdateState();
	}

	public override void Update()
	{
		base.Update();
	}

	/// <summary>
	/// Legs run RIGHT, RIGHT_DOWN, LEFT, LEFT_DOWN, then RIGHT again; DOWN is only the starting
	/// value. Side legs change only the x of the current position, so the minion moves straight
	/// across. Forward legs add a random length along the start rotation's z axis. Example with no
	/// rotation, start x 0 and side distance 2: the targets are x 2, then a forward step, then x
	/// -2, then another forward step.
	/// </summary>
	private void SetupNextTarget()
	{
		if (_walkState == WalkState.DOWN)
		{
			_walkState = WalkState.RIGHT;

			Vector3 relPosition = _startRotation * new Vector3(_startPosition.x + _walkSideDistance, 0.0f, 0.0f);
			Vector3 newTarget = transform.position;
			newTarget.x = relPosition.x;
			_walkToTarget.SetTarget(newTarget);
		}
		else if (_walkState == WalkState.RIGHT)
		{
			Vector3 relPosition = _startRotation * new Vector3(0.0f, 0.0f, Random.Range(_minWalkDownLength, _maxWalkDownLength));
			_walkToTarget.SetTarget(transform.position + relPosition);
			_walkState = WalkState.RIGHT_DOWN;
		}
		else if (_walkState == WalkState.RIGHT_DOWN)
		{
			_walkState = WalkState.LEFT;

			Vector3 pos = new Vector3(_startPosition.x - _walkSideDistance, 0.0f, 0.0f);
			Vector3 newTarget = transform.position;
			newTarget.x = pos.x;
			_walkToTarget.SetTarget(newTarget);
		}
		else if (_walkState == WalkState.LEFT)
		{
			Vector3 relPosition = _startRotation * new Vector3(0.0f, 0.0f, Random.Range(_minWalkDownLength, _maxWalkDownLength));
			_walkToTarget.SetTarget(transform.position + relPosition);
			_walkState = WalkState.LEFT_DOWN;
		}
		else if (_walkState == WalkState.LEFT_DOWN)
		{
			_walkState = WalkState.RIGHT;

			Vector3 rel = _startRotation * new Vector3(_startPosition.x + _walkSideDistance, 0.0f, 0.0f);
			Vector3 newTarget = transform.position;
			newTarget.x = rel.x;
			_walkToTarget.SetTarget(newTarget);
		}
	}

	public override void OnStateEnded(State state, object stateId)
	{
		base.OnStateEnded(state, stateId);

		if (state == _spawnState)
		{
			_currentState = _walkToTarget;
			SetupNextTarget();
		}
		else if (state == _walkToTarget)
		{
			_currentState = _walkToTarget;
			SetupNextTarget();
		}

		_currentState.StartState();
	}
}
