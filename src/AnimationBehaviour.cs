/*
 * Plays clips on a legacy Animation component by state, choosing a random clip name from the array
 * set for that state. PlayAnimation maps string names to states and PlayAnimationInternal starts
 * the clip. Starting a clip sets a timer, and Update counts it down and then plays _nextState.
 * HURT and LEAP play once with a hard cut and then return to _defaultState. The other states
 * cross-fade and name themselves as the next state.
 */
using UnityEngine;

public class AnimationBehaviour : MonoBehaviour
{
	private Animation _animation = null;
	public string[] _idle;
	public string[] _walk;
	public string[] _hurt;
	public string[] _die;
	public string[] _leap;
	/// <summary>
	/// Starts as IDLE, the first enum value, until Start plays _defaultState.
	/// </summary>
	private State _state;
	private State _nextState;
	public State _defaultState = State.WALK;
	/// <summary>
	/// Seconds left on the current clip. A negative value means no timer is running, and Update
	/// only counts down while it is positive.
	/// </summary>
	private float _stateTime = -1f;
	
	public enum State
	{
		IDLE, 
		WALK, 
		HURT, 
		DIE,
		LEAP
	}
	
	private void Awake()
	{
		if (_animation == null)
			_animation = this.GetComponent<Animation>();
	}
	
	private void Start(){
		PlayAnimationInternal(_defaultState);
	}
	
	private void Update()
	{
		// When the timer crosses zero, _nextState is replayed: the default state after HURT or
		// LEAP, otherwise the same state.
		if(_stateTime > 0f)
		{
			_stateTime -= Time.deltaTime;
			if(_stateTime <= 0f)
			{
				PlayAnimationInternal(_nextState);
			}
		}	
	}
	
	/// <summary>
	/// The string names differ from the enum names: "dead" maps to DIE and "hit" maps to HURT.
	/// </summary>
	public void PlayAnimation(string animation)
	{
		switch (animation)
		{
			case "idle" : 
				PlayAnimationInternal(State.IDLE);
				break;
			case "dead" : 
				PlayAnimationInternal(State.DIE);
				break;
			case "walk" : 
				PlayAnimationInternal(State.WALK);
				break;
			case "hit" :
				PlayAnimationInternal(State.HURT);
				break;
			case "leap" :
				PlayAnimationInternal(State.LEAP);
				break;
			default :
				Debug.Log("Illegal animation to play: " + animation);
				break;
		}
	}
	
	private void PlayAnimationInternal(State state)
	{
		// The outer gate passes for a new state, a timer that has run below zero or was never set,
		// or any HURT request.
		if (_state != state || _stateTime < 0f || state == State.HURT)
		{
			// The same state is only replayed when it is WALK, which picks a fresh random walk
			// clip, or HURT. Repeated IDLE or DIE requests do nothing.
			if (_state != state || _state == State.WALK || state == State.HURT)
			{
				string str = string.Empty;
				_nextState = state;
				float fadeLength = 0.3f;
				switch (state)
				{
				case State.IDLE : 
					if (_idle.Length > 0)
						str = _idle[Random.Range(0,_idle.Length)];
					break;
				case State.WALK : 
					if (_walk.Length > 0)
						str = _walk[Random.Range(0,_walk.Length)];
					break;
				case State.HURT : 
					if (_hurt.Length > 0){
						str = _hurt[Random.Range(0, _hurt.Length)];
						
						
						_nextState = _defaultState;
						fadeLength = 0f;
					}
					
					break;
				case State.DIE : 
					if (_die.Length > 0)
						str = _die[Random.Range(0, _die.Length)];
					break;
				case State.LEAP : 
					if (_leap.Length > 0){
						str = _leap[Random.Range(0, _leap.Length)];
						_nextState = _defaultState;
						fadeLength = 0f;
					}
					break;
				}
				
				if(!string.IsNullOrEmpty(str))
				{
					// The timer ends 0.1 seconds before the clip does, so a 1.2 s clip gives 1.1
					// s.
					_stateTime = _animation[str].length - 0.1f;
					
					if (fadeLength == 0f)
					{
						// Rewinding makes a hit that repeats mid-clip start again from its first
						// frame.
						_animation.Rewind(str);
						_animation.Play(str);
					}else{
						_animation.CrossFade(str, fadeLength);
					}
				}
				// The state is recorded even when the array was empty and no clip started; the
				// timer is then left unchanged.
				this._state = state;
			}
		}
	}
}
