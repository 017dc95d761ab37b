/*
 * Colours a sprite button by pointer state and, on release, broadcasts a configured method name to
 * a target object. Awake caches the SpriteRenderer, OnEnable and Start reset the button to idle or
 * inactive, and every mouse callback routes its colour change through SetState, which ignores any
 * state but INACTIVE while _inactive is set.
 */
using UnityEngine;

public class ButtonBehaviour : MonoBehaviour {

	public Color _colorOver = Color.white;
	public Color _colorDown = Color.white;
	public Color _colorInactive = Color.white;
    public Color _colorIdle2 = Color.white;
	public bool _inactive = false;
	
	private enum State {
		IDLE,
		OVER,
		DOWN,
		INACTIVE
	}
	
	private State _state;
	
	public GameObject _toCallObject;
	public string _toCallMethod;
	public AudioClip _pressDownSound;
	
	private SpriteRenderer _sprite;
	
	private bool _mouseOver = false;
	
	private void Awake() {
		_sprite = GetComponent<SpriteRenderer>();
	}
	
	private void Start() {
		_mouseOver = false;
		
		if(_inactive) {
			SetState(State.INACTIVE);
		} else {
			SetState(State.IDLE);
		}
	}
	
	private void OnEnable() {
		Debug.Log("Button Enable");
		_mouseOver = false;
		if(_inactive) {
			SetState(State.INACTIVE);
		} else {
			SetState(State.IDLE);
		}
	}

	/// <summary>
	/// Returns with no effect until Awake has found a renderer. While _inactive is true only
	/// INACTIVE is applied, so hover and press cannot recolour a disabled button.
	/// </summary>
	private void SetState(State state) {
		if(_sprite == null)
			return;
		
		if(state != State.INACTIVE) {
			if(_inactive) {
				return;
			}
		}
		
		switch(state) {
			case State.IDLE: _sprite.color = _colorIdle2; break;
			case State.DOWN: _sprite.color = _colorDown; break;
			case State.INACTIVE: _sprite.color = _colorInactive; break;
			case State.OVER: _sprite.color = _colorOver; break;
		}
		_state = state;
	}
	
	public void SetInactive(bool inactive) {
		_mouseOver = false;
		_inactive = inactive;
		if(inactive) {
			SetState(State.INACTIVE);
		} else {
			SetState(State.IDLE);
		}
	}
	
	private void OnMouseUp() {
		// BroadcastMessage invokes _toCallMethod on every component of the target and its
		// children, and only an active button sends it; the release then returns the colour to
		// idle either way.
		if(!_inactive)
			_toCallObject.BroadcastMessage(_toCallMethod);
		SetState(State.IDLE);
	}
	
	private void OnMouseDown() {
		if(_pressDownSound != null) {
			AudioSource.PlayClipAtPoint(_pressDownSound, Vector3.zero, VolumeManagerSingleton.GetSoundVolume());
		}		
		SetState(State.DOWN);
	}
	
	private void OnMouseEnter() {
		SetState(State.OVER);
		_mouseOver = true;
	}
	
	private void OnMouseExit() {
		SetState(State.IDLE);
		_mouseOver = false;
	}
}
