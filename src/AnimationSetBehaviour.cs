/*
 * Plays named sets of clips configured in the inspector on a legacy Animation component, picking
 * one clip at random from the set. PlayAnimation finds a set by name and PlayAnimationInternal
 * starts it. A one-shot set plays with a hard cut and, once its timer runs out, Update switches to
 * the default set. Other sets cross-fade in and stay current.
 */
using UnityEngine;
using System.Linq;

[System.Serializable]
public class AnimationSet
{
	public string _name;
	/// <summary>
	/// Marks a set that plays without fading and then falls back to the default set.
	/// </summary>
	public bool _oneShot;
	public string[] _animations;
}

public class AnimationSetBehaviour : MonoBehaviour
{
	private Animation _animation = null;

	public string _defaultAnimationSet;
	
	private AnimationSet _state;
	private AnimationSet _nextState;
	public AnimationSet[] _animations;
	
	/// <summary>
	/// A negative value means no timer is running.
	/// </summary>
	private float _stateTime = -1f;
	
	
	private void Awake()
	{
		if (_animation == null)
		{
			_animation = this.GetComponent<Animation>();
		}
	}
	
	private void Start()
	{
		// FirstOrDefault gives null when no set has the default name, so PlayAnimationInternal
		// logs a message and plays nothing.
		AnimationSet nextAnimations = _animations.FirstOrDefault(x => x._name == _defaultAnimationSet);
		PlayAnimationInternal(nextAnimations);
	}
	
	private void Update()
	{
		if(_stateTime > 0f)
		{
			_stateTime -= Time.deltaTime;
			if(_stateTime <= 0f)
			{
				PlayAnimationInternal(_nextState);
			}
		}
	}
	
	public void PlayAnimation(string animation)
	{
		AnimationSet nextAnimations = _animations.FirstOrDefault(x => x._name == animation);
		
		if (nextAnimations == null){
			Debug.LogWarning("Default animation " + animation + " not found");
		}else{
			PlayAnimationInternal(nextAnimations);
		}
	}
	
	private void PlayAnimationInternal(AnimationSet state)
	{
		if(state == null){
			Debug.Log("Trying to set null state!");
			return;
		}
		
		Debug.Log("Calling state to " + state._name);
		// A looping set requested while it is already current is ignored, including the
		// timer-driven replay, so its clip is not re-picked. A one-shot set always restarts.
		if (state._oneShot || state != _state)
		{
			string str = string.Empty;
			// A one-shot set goes back to the default set when its timer runs out; any other set
			// stays current.
			_nextState = state._oneShot ? _animations.FirstOrDefault(x => x._name == _defaultAnimationSet) : state;
			float fadeLength = 0.3f;

			// A set whose clip list is empty picks no clip.
			if (state._animations.Length > 0)
				str = state._animations[Random.Range(0, state._animations.Length)];
			if (state._oneShot)
			{
				fadeLength = 0f;
			}

			Debug.Log("Setting state to " + state._name);
			
			if(!string.IsNullOrEmpty(str))
			{
				if (fadeLength == 0f)
				{
					_animation.Rewind(str);
					_animation.Play(str);
				}else{
					_animation.CrossFade(str, fadeLength);
				}
				
				// The timer ends 0.1 seconds before the clip ends.
				_stateTime = _animation[str].length - 0.1f;
				
			}
			// The set is recorded even when it had no clip to play.
			this._state = state;
		}
	}
}
