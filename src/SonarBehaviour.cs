/*
 * Draws an expanding ring: ShowSonar places it and starts the timer, and Update grows it linearly
 * from _startRadius to _endRadius while alpha falls from 1, then deactivates it.
 */
using UnityEngine;

public class SonarBehaviour : MonoBehaviour {
	public float _startRadius = 1;
	public float _endRadius = 2;
	public float _showTime = 1f;
	
	private float _timer;
	private SpriteRenderer _sprite;
	
	public void Awake() {
		_sprite = GetComponent<SpriteRenderer>();
	}
	
	/// <summary>
	/// This method does not activate the object, so the ring animates only if the object is already
	/// active.
	/// </summary>
	public void ShowSonar(Vector3 pos) {
		transform.position = pos;
		transform.localScale = new Vector3(_startRadius, _startRadius, _startRadius);
		_timer = _showTime;
	}
	
	public void Update() {
		if(_timer <= 0) {
			return;
		}
		
		_timer -= Time.deltaTime;
		if(_timer <= 0) {
			gameObject.SetActive(false);
		} else {
			// With radii 1 and 2 over one second, 0.25 seconds in gives a scale of 1.25 and an
			// alpha of 0.75.
			float scale = (_endRadius-_startRadius)*((_showTime-_timer)/_showTime) + _startRadius;
			float alpha = _timer/_showTime;
			transform.localScale = new Vector3(scale, scale, scale);
			Color col = _sprite.color;
			col.a = alpha;
			_sprite.color = col;
		}
	}
}
