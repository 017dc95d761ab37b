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

            // The first ten clicks bring count down to 0 and play "hit"; the eleventh and every
            // later click play "dead".
            if (count < 0)
            {
                BroadcastMessage("PlayAnimation", "dead");
            }
            else
            {
                BroadcastMessage("PlayAnimation", "hit");
            }
        }
	}
}
