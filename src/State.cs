/*
 * Base for all minion states. InitializeState binds a state once to its minion, its id and its
 * owning behaviour. StartState runs on each activation and UpdateState on each tick, and
 * subclasses override both.
 */
using UnityEngine;

[System.Serializable]
public class State {

	protected object _id;

	public string _name;

	protected GameObject _minion;
	protected StateBasedMinionBehaviour _minionBehaviour;
	protected Vector3 _exitPosition;

	public bool _loop;

	public virtual void InitializeState(GameObject minion, object id, StateBasedMinionBehaviour minionBehaviour)
	{
		_id = id;
		_minion = minion;
		_minionBehaviour = minionBehaviour;

	}

	public virtual void StartState()
	{

	}

	public virtual void UpdateState()
	{

	}
}
