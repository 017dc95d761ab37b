using UnityEngine;

/// <summary>
/// A minion with life points: each hit takes one, the last kills it for its points, or, where it
/// hurts the player when hit, costs a life instead. An escape costs a life unless it hurts on hit.
/// </summary>
public class BaseTopToBottomBehaviour : BaseMinionBehaviour
{
	public int _lifePoints = 1;
	public int _points = 100;
	public bool _hurtPlayerOnHit = false;

	protected int _curLifePoints;

	public override void InitializeMinion(Bounds insideArea)
	{
		base.InitializeMinion(insideArea);
		_curLifePoints = _lifePoints;
	}

	public override bool OnHit(Vector3 position)
	{
		_curLifePoints--;
		if (_curLifePoints > 0)
		{
			BroadcastMessage("PlayAnimation", "hit");
			return false;
		}

		_dead = true;
		BroadcastMessage("PlayAnimation", "dead");
		if (_hurtPlayerOnHit)
		{
			_gameManager.LooseLife();
		}
		else
		{
			_gameManager.AddScore(_points, transform.position);
		}
		return true;
	}

	public override void OnEscape()
	{
		if (!_hurtPlayerOnHit)
		{
			_gameManager.LooseLife();
		}
	}
}
