/*
 * Moves an arrow straight along its own facing every frame. Once GameManager.IsOutside reports
 * true for its collider bounds, it stops the fly sound, plays the hit sound and effect, costs the
 * player a life and destroys itself. Initialize must run before the first Update, because Update
 * uses the manager that Initialize stores.
 */
using UnityEngine;

public class ArrowBehaviour : MonoBehaviour
{
	public float _speed;

	public GameObject _spawnEffect = null;
	public GameObject _hitEffect = null;

	public AudioClip _audioSpawn = null;
	public AudioSource _audioFly = null;

	public AudioClip _audioHit = null;

	private GameManager _manager = null;

	private Bounds _bounds;

	public void Awake()
	{
	}

	/// <summary>
	/// Stores the manager and fires the one-shot spawn effect and sound. The fly source is stopped
	/// only when the arrow leaves.
	/// </summary>
	public void Initialize(GameManager manager)
	{
		_manager = manager;

		// create spawn effect
		if(_spawnEffect != null) Instantiate(_spawnEffect, transform.position, transform.rotation);

		// play sounds

		if(_audioSpawn != null)
		{
			MiniSoundManager.PlayClip(_audioSpawn, VolumeController.ControllerType.SOUND, true, true);
		}

		if(_audioFly != null)
		{
			_audioFly.Play();
		}
	}

	public void Update()
	{
		Vector3 pos  = transform.position;
		// Rotating the local forward vector gives world-space motion. At _speed 10 and a 0.02 s
		// frame, the arrow moves 0.2 units.
		pos         += transform.rotation * (Vector3.forward * Time.deltaTime * _speed);
		transform.position = pos;

		// check out screen
		if (_manager.IsOutside(GetComponent<Collider>().bounds, transform.position))
		{
			if(_audioFly != null)
			{
				_audioFly.Stop();
			}

			if(_audioHit != null)
			{
				MiniSoundManager.PlayClip(_audioHit, VolumeController.ControllerType.SOUND, true, true);
			}

			_manager.LooseLife();

			if(_hitEffect != null) Instantiate(_hitEffect, transform.position, transform.rotation);

			Destroy(gameObject);
		}
	}
}
