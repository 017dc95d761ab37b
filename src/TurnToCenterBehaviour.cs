using UnityEngine;

/// <summary>
/// Turns a freshly spawned minion toward the centre of the play area until it has come as far from
/// its spawn point as the centre was; then it leaves the heading alone.
/// </summary>
public class TurnToCenterBehaviour : MonoBehaviour
{
	public float _angleSpeedPerSecond = 180;

	private GameManager _gameManager;
	private Vector3 _spawnPosition;
	private float _sqrTargetDistance;

	public void Awake()
	{
		_gameManager = FindObjectOfType(typeof(GameManager)) as GameManager;
	}

	public void OnEnable()
	{
		// A pooled minion spawned by another spawner does not turn.
		_sqrTargetDistance = 0;
	}

	public void SetupTargetDistance(Vector3 spawnPosition)
	{
		_spawnPosition = spawnPosition;
		_sqrTargetDistance = (GetCenter() - spawnPosition).sqrMagnitude;
	}

	public void Update()
	{
		if ((transform.position - _spawnPosition).sqrMagnitude >= _sqrTargetDistance)
		{
			return;
		}
		Quaternion toCenter = Quaternion.LookRotation(GetCenter() - transform.position);
		transform.rotation = Quaternion.RotateTowards(transform.rotation, toCenter, _angleSpeedPerSecond * Time.deltaTime);
	}

	private Vector3 GetCenter()
	{
		Vector3 center = _gameManager._isInsideBorder.bounds.center;
		center.y = transform.position.y;
		return center;
	}
}
