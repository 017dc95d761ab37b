using UnityEngine;

public class MechanimAnimationBehaviour : MonoBehaviour
{
	public Animator _animator;
	
	private void Awake()
	{
		if (_animator == null)
		{
			_animator = this.GetComponent<Animator>();
		}
	}
	
	private void Update()
	{
		
	}
	
	/// <summary>
	/// hit, dead and walk/idle map onto the Animator's "hit"/"dead" triggers and "speed" float; any
	/// other name is sent as a trigger of that name.
	/// </summary>
	public void PlayAnimation(string animation)
	{
		if (animation == "hit"){
			_animator.SetTrigger("hit");
		}else if (animation == "dead"){
			_animator.SetTrigger("dead");
		}else if (animation == "walk"){
			_animator.SetFloat("speed", 1);
		}else if (animation == "idle"){
			_animator.SetFloat("speed", 0);
		}else{
			// maybe the animation is set in the controller and can be called directly
			_animator.SetTrigger(animation);
		}
	}
}
