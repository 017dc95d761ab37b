/*
 * A minion with a single walk-in-circles state that is restarted whenever it ends.
 */
using UnityEngine;

public class MinionWalkCirclesBehaviour : StateBasedMinionBehaviour
{
	public WalkCirclesState _walkCircles;

	private State _currentState;

	public override void Awake()
	{
		base.Awake();

		// initialize states
		_walkCircles.InitializeState(gameObject, "walkCircles", this);

		_currentState = _walkCircles;
	}

	public override void InitializeMinion(Bounds insideArea)
	{
		base.InitializeMinion(insideArea);

		_currentState = _walkCircles;
		_currentState.StartState();
	}

	/// <summary>
	/// The state is updated from Update, not Move, so MinionController's pause, death and stun
	/// checks do not hold it back.
	/// </summary>
	public override void Update()
	{
		base.Update();

		_currentState.UpdateState();
	}

	public override void OnStateEnded(State state, object stateId)
	{
		base.OnStateEnded(state, stateId);

		if (state == _walkCircles)
		{
			_currentState = _walkCircles;
		}

		_currentState.StartState();
	}
}
