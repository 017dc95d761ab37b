/*
 * Behaves exactly like WalkToTargetState, since its StartState only calls the base.
 */
using UnityEngine;

[System.Serializable]
public class WalkToNearestCheckpointState : WalkToTargetState {

	public override void StartState ()
	{
		base.StartState ();


			
	}
}
