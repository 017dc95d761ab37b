/*
 * Shared base for minion behaviours. Awake caches the MinionController and GameManager, and Update
 * counts a stun timer down. MinionController calls two hooks: Move, while the minion is alive and
 * unstunned, and OnHit, whose true result makes the controller destroy the minion.
 */
using UnityEngine;

public class BaseMinionBehaviour : MonoBehaviour
{
	protected GameManager _gameManager = null;
	protected MinionController _minionController = null;

	protected bool _dead = false;

	public bool _countAsProgress = true;

	/// <summary>
	/// Seconds left stunned; IsStunned holds while this is above zero.
	/// </summary>
	protected float _stunTimer = 0f;

	virtual public void InitializeMinion(Bounds insideArea)
	{
		_dead = false;
	}

	virtual public bool IsInExitPosition()
	{
		return false;
	}

	public bool IsDead()
	{
		return _dead;
	}

	public bool IsStunned()
	{
		return _stunTimer > 0f;
	}

	virtual public void Awake()
	{
		_minionController = GetComponent<MinionController>();
		_gameManager = FindObjectOfType(typeof(GameManager)) as GameManager;
	}

	virtual public void Start()
	{
	}

	virtual public void Move()
	{
	}

	virtual public void OnEscape()
	{
	}

	virtual public void Update()
	{
		if (_stunTimer > 0f) _stunTimer -= Time.deltaTime;
	}

	virtual public bool OnHit(Vector3 position)
	{
        Debug.Log("Callind OnHIt");
		return true;

	}
}
