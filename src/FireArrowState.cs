/*
 * A spawn state whose spawn step creates one arrow at the minion, shifted along world z, and hands
 * the arrow the scene's game manager.
 */
using UnityEngine;

[System.Serializable]
public class FireArrowState : SpawnSomethingState {

	public GameObject _arrow;
	public float _zOffset = 1;

	GameManager _gameManager;

	public override void InitializeState (GameObject minion, object id, StateBasedMinionBehaviour minionBehaviour)
	{
		base.InitializeState (minion, id, minionBehaviour);

		// Looked up once at initialization, so every arrow this state fires gets the same manager.
		_gameManager = Object.FindObjectOfType<GameManager>();
	}

	public override void SpawnSomething ()
	{
		Vector3 pos = _minion.gameObject.transform.position;
		pos.z += _zOffset;
		
		GameObject go = (GameObject)GameObject.Instantiate (_arrow, pos, _minion.gameObject.transform.rotation);
		
		go.GetComponent<ArrowBehaviour> ().Initialize (_gameManager);
	}
}
