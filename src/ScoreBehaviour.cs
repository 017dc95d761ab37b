/*
 * Shows score text that faces the camera, holds for _stayTime, then fades out over _fadeTime while
 * growing and drifting, and finally destroys itself.
 */
using UnityEngine;

public class ScoreBehaviour : MonoBehaviour {
	private TextMesh _textMesh;

	public float _stayTime = 1f;
	public float _fadeTime = 1f;
	public Vector3 _moveSpeed = new Vector3(0, 1.0f, 1.0f);
	public Vector3 _scaleSpeed = new Vector3(1.2f, 1.2f, 1.2f);
	
	public float _yOffset = 1f;
	
	private State _state;
	private float _stateTimer;
	
	private enum State {
		STAY,
		FADE
	};
	
	private void Awake() {
		_textMesh = GetComponent<TextMesh>();
		_state = State.STAY;
		_stateTimer = _stayTime;
		
		Vector3 dir = Camera.main.transform.position - transform.position;
		dir.Normalize();
		
        // LookRotation turns the text toward the camera, its up vector is then matched to the
        // camera's, and it is lifted by _yOffset along that up vector.
        transform.rotation = Quaternion.LookRotation(dir);        
        transform.up = Camera.main.transform.up;
        transform.position += Camera.main.transform.up * _yOffset;
	}
	
	public void SetScore(int score) {
		_textMesh.text = score.ToString();
	}
	
	private void Update() {
		_stateTimer -= Time.deltaTime;
		if(_stateTimer <= 0) {
			if(_state == State.STAY) {
				_state = State.FADE;
				_stateTimer = _fadeTime;
			} else if(_state == State.FADE) {
				Destroy(gameObject);
			}
		}
		
		if(_state == State.FADE) {
			// Alpha runs from 1 down to 0 across the fade: with a 1 second fade, 0.25 seconds in
			// gives 0.75.
			float alpha = _stateTimer/_fadeTime;
			
			Color col = _textMesh.color;
			col.a = alpha;
			_textMesh.color = col;
			
			transform.localScale = transform.localScale + _scaleSpeed*Time.deltaTime;
			transform.position = transform.position + _moveSpeed*Time.deltaTime;
		}
	}
}
