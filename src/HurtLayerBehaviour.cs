/*
 * Flashes a sprite whose alpha falls linearly from 1 to 0 over the given time, after which the
 * sprite deactivates itself; with 1.5 seconds, alpha is 0.5 after 0.75 seconds. Awake hides it,
 * and ShowHurt restarts the timer and activates it.
 */
using UnityEngine;

public class HurtLayerBehaviour : MonoBehaviour {
    private float _showTime;
    private float _timer;
    private SpriteRenderer _sprite;
    
    public void Awake() {
    	_sprite = GetComponent<SpriteRenderer>();
        gameObject.SetActive(false);
    }

	public void ShowHurt(float time) {
		_showTime = time;
		_timer = time;
		gameObject.SetActive(true);
	}

    public void Update() {
    	if(_timer > 0) {
    		_timer -= Time.deltaTime;
    		Color col = _sprite.color;
    		col.a = _timer/_showTime;
    		_sprite.color = col;
    		if(_timer <= 0) {
    			gameObject.SetActive(false);
    		}
    	}
    }
}
