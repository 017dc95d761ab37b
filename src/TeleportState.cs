/*
 * A three-phase teleport that changes phase in UpdateState only when the timer has run out. After
 * _timeStartTeleport the minion moves to a random point near the line from start to exit and its
 * renderer is hidden. After _timeStayHidden it reappears with a sound and an animation, and after
 * _timeEndTeleport the state ends.
 */
using UnityEngine;

[System.Serializable]
public class TeleportState : State {

	public enum State
	{
		BEFORE_TELEPORT,
		TELEPORTING,
		AFTER_TELEPORT
	}

	public float _timeStartTeleport;
	public float _timeStayHidden;
	public float _timeEndTeleport;

	public GameObject _effectStartTeleport;
	public float _timeBeforeStartTeleportEffect;
	public GameObject _effectEndTeleport;

	public AudioClip _sndStartTeleport;
	public AudioClip _sndEndTeleport;

	public string _animationBeforeTeleport = "idle";
	public string _animationAfterTeleport = "idle";

	public Renderer _renderer;

	/// <summary>
	/// The nested enum shadows the State base class here, so this field holds the phase.
	/// </summary>
	State _state;
	float _timer;

	Vector3 _minionStartPosition;

	public float _teleportForwardMin = 1.0f;
	public float _teleportForwardMax = 3.0f;
	public float _teleportLeftMax;
	public float _teleportRightMax;

	public Vector3 _effectOffset = Vector3.up;


	public override void InitializeState (GameObject minion, object id, StateBasedMinionBehaviour minionBehaviour)
	{
		base.InitializeState (minion, id, minionBehaviour);
	}

	public override void StartState ()
	{
		base.StartState ();

		_state = State.BEFORE_TELEPORT;
		_timer = _timeStartTeleport;

		if (_sndStartTeleport != null) {
			MiniSoundManager.PlayClip (_sndStartTeleport, VolumeController.ControllerType.SOUND, true, true);
		}

		if (_effectStartTeleport != null) {

			GameObject.Instantiate (_effectStartTeleport, _minion.transform.position + _effectOffset, Quaternion.identity);
		}
		_minion.BroadcastMessage ("PlayAnimation", _animationBeforeTeleport);

	}

	/// <summary>
	/// Projects the point onto the infinite line through lineStart and lineEnd; the result can lie
	/// before lineStart or past lineEnd.
	/// </summary>
	public Vector3 Closest(Vector3 lineStart, Vector3 lineEnd, Vector3 point)
	{
		var toPoint = point - lineStart;
		var direction = (lineEnd - lineStart).normalized;
		
		// t is the signed distance along the line. The line (0,0,0)-(0,0,10) and the point (3,0,4)
		// give t = 4 and the result (0,0,4).
		var t = Vector3.Dot(direction, toPoint);
		
		var alongLine = direction * t;
		
		var closestPoint = lineStart + alongLine;
		
		return closestPoint;
	}

	public override void UpdateState ()
	{
		base.UpdateState ();
		
		// The check comes before this frame's decrement, so a phase switches on the update after
		// its time runs out.
		if (_timer <= 0) {
		
			switch (_state) {
			case TeleportState.State.BEFORE_TELEPORT:
	
				_state = TeleportState.State.TELEPORTING;
				_timer = _timeStayHidden;
				_exitPosition = _minionBehaviour.GetExitPosition ();
				_minionStartPosition = _minionBehaviour.GetStartPosition ();

				float teleportSide = Random.Range (_teleportLeftMax, _teleportRightMax);

				Vector3 forward = (_exitPosition - _minionStartPosition).normalized;
				// Horizontal and perpendicular to the path. For a path along +z, this vector is
				// (-1,0,0).
				Vector3 right = Vector3.Cross (forward, Vector3.up);

				// Projecting onto the line from start to exit keeps the teleport near the path
				// even if the minion has drifted off it.
				Vector3 posOnLine = Closest(_minionStartPosition, _exitPosition, _minion.transform.position);


				// With both maxima at 2, the side offset falls anywhere from 2 units one way to 2
				// units the other.
				Vector3 newPos = posOnLine + right * Random.Range (-_teleportLeftMax, _teleportRightMax); 


				// With the defaults, the minion moves from 1 unit back to 3 units toward the exit.
				newPos += forward * Random.Range (-_teleportForwardMin, _teleportForwardMax);
				
				_minion.transform.position = newPos;

				if (_effectEndTeleport != null) {
					GameObject.Instantiate (_effectEndTeleport, _minion.transform.position + _effectOffset, Quaternion.identity);
				}

				// _renderer must be assigned. The minion already stands at its new spot while
				// hidden.
				_renderer.enabled = false;
	
					break;
				case TeleportState.State.TELEPORTING:
					_renderer.enabled = true;

							_state = TeleportState.State.AFTER_TELEPORT;
					_timer = _timeEndTeleport;

					if (_sndEndTeleport != null) {
						MiniSoundManager.PlayClip (_sndEndTeleport, VolumeController.ControllerType.SOUND, true, true);
					}

					_minion.BroadcastMessage ("PlayAnimation", _animationAfterTeleport);
		
							break;
		
				case TeleportState.State.AFTER_TELEPORT:
						_minionBehaviour.OnStateEnded (this, _id);
							break;
				}
		
		}
		_timer -= Time.deltaTime;
	}
}
