using UnityEngine;

public class AnimationTest : MonoBehaviour
{

	// Use this for initialization
    int count = 10;
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (Input.GetMouseButtonDown(0))
        {
            count--;

            // The first ten clicks bring count down to 0 and play HURT; the eleventh and every
            // later click play DIE.
            if (count < 0)
            {
                BroadcastMessage("PlayAnimation", AnimationBehaviour.State.DIE);
            }
            else
            {
                BroadcastMessage("PlayAnimation", AnimationBehaviour.State.HURT);
            }
        }
	}
}
