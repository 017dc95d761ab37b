/*
 * Grows a bar from its left edge and moves a marker to match a fraction clamped to 0 to 1.
 */
using UnityEngine;

public class ProgressBarBehaviour : MonoBehaviour {
	public GameObject _marker;
	public GameObject _bar;
	
	private Vector3 _finalScale;
	private Vector3 _leftPos;
	
	public void Awake() {
		// The bar's starting x scale is taken as its full width, and its left edge is its position
		// minus half that scale.
		_leftPos = _bar.transform.position - (_bar.transform.localScale/2);
		_finalScale =  _bar.transform.localScale/2;
	}
	
	public void SetPercentage(float percentage) {
		Debug.Log("Set Progress: " + percentage);
		percentage = Mathf.Clamp01(percentage);
		
		Vector3 pos = _marker.transform.position;
		pos.x = _leftPos.x + (_finalScale.x*percentage*2);
		_marker.transform.position = pos;
		
		// With a full width of 4, a left edge of -2 and a fraction of 0.25, the width is 1, the
		// bar centre is -1.5 and the marker sits at -1.
		float width = (_finalScale.x*percentage)*2;
		
		pos = _bar.transform.position;
		pos.x = _leftPos.x + width/2;
		_bar.transform.position = pos;
		
		Vector3 scale = _bar.transform.localScale;
		scale.x = width;
		_bar.transform.localScale = scale;
	}
}
