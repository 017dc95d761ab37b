/*
 * Base behaviour for state-driven minions. It records the start position at initialization, keeps
 * the exit given through SetExit, and offers states the OnStateEnded hook.
 */
using UnityEngine;

public class StateBasedMinionBehaviour : BaseTopToBottomBehaviour, IWalkToExit {

	protected Vector3 _exitPosition;
	protected Vector3 _startPosition;

	public override void InitializeMinion (Bounds insideArea)
	{
		base.InitializeMinion (insideArea);

		_startPosition = gameObject.transform.position;
	}

	public override bool IsInExitPosition()
	{
		// A squared distance under 1 means within one unit of the exit, with no square root
		// needed.
		return ((_exitPosition - transform.position).sqrMagnitude < 1);
	}

	public Vector3 GetExitPosition()
	{
		return _exitPosition;
	}

	public Vector3 GetStartPosition()
	{
		return _startPosition;
	}

	public virtual void OnStateEnded(State state, object stateId)
	{

	}

	public virtual void SetExit(Vector3 pos)
	{
		_exitPosition = pos;
	}
}
