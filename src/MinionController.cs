/*
 * Drives and handles touches for one minion. Each frame it lets the attached BaseMinionBehaviour
 * move unless the game is paused or the minion is dead or stunned. It hands the minion to
 * GameManager.DestroyEnemy once it is outside or at its exit. A touch leaves a random blood spot
 * and destroys the minion when the behaviour's OnHit returns true.
 */
using UnityEngine;

public class MinionController : TouchableBehaviour
{
	public GameObject[] _bloodSpots = null;

	private GameManager   _gameManager   = null;
	private HudManager    _hud           = null;
	private BaseMinionBehaviour _minionBehaviour = null;

	public Collider _collider;

	public float _stayDeadTime;

	public void Awake()
	{
		_gameManager    = FindObjectOfType(typeof(GameManager)) as GameManager;
		_hud            = FindObjectOfType(typeof(HudManager)) as HudManager;
		_minionBehaviour = GetComponent<BaseMinionBehaviour>();
		_collider       = GetComponent<Collider>();
	}

	public void Update()
	{
		if(GameManager.Paused) return;

		// Movement is skipped while dead or stunned, but the escape check below still runs in
		// those cases.
		if(!_minionBehaviour.IsDead() && !_minionBehaviour.IsStunned())
		{
			_minionBehaviour.Move();
		}

		// if left the screen remove from game
		if(_gameManager.IsOutside(_collider.bounds, transform.position) || _minionBehaviour.IsInExitPosition())
		{
 			Debug.Log("Kaefer entkommen!!!!!");
			_minionBehaviour.OnEscape();
			_gameManager.DestroyEnemy(_minionBehaviour, transform.position, true, 0f);
		}
	}

	public Transform GetTransform()
	{
		return transform;
	}

	public override void OnHit(Vector3 hitPosition)
	{
		if(GameManager.Paused) return;

		if(_minionBehaviour.IsDead())
		{
			return;
		}

		if(_bloodSpots.Length > 0)
		{
			// Random.Range with int arguments excludes the upper bound, so three prefabs give
			// indices 0 to 2.
			GameObject blood = _bloodSpots[Random.Range(0, _bloodSpots.Length)];
			_gameManager.CreateBloodspot(blood, hitPosition, transform.rotation);
		}

		if (_minionBehaviour.OnHit(hitPosition))
		{
			_gameManager.DestroyEnemy(_minionBehaviour, transform.position, false, _stayDeadTime);
		}

	}
}
