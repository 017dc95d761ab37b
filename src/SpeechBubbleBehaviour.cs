/*
 * Shows text in a bubble for each ShowBubbleEvent received while enabled, holds bubble and text at
 * _maxOpacity, then fades both over _fadeTime and hides them.
 */
using UnityEngine;

public class SpeechBubbleBehaviour : MonoBehaviour {
	
	public SpriteRenderer _bubble;
	public TextMesh _text;
	public float _showDefaultTime = 2f;
	public float _fadeTime = .5f;
	public float _maxOpacity = 0.8f;
	/// <summary>
	/// The timer starts below zero so that Update does nothing until the first bubble arrives.
	/// </summary>
	private float _timer = -1;
	
	public class ShowBubbleEvent : EventBase<string>
	{
	}

	public void Start() {
        _bubble.gameObject.SetActive(false);
        _text.gameObject.SetActive(false);
	}
	
	public void OnEnable() {
        EventAggregator.GetEvent<ShowBubbleEvent>().Subscribe(OnShowBubble);
	}
	
	public void OnDisable() {
        EventAggregator.GetEvent<ShowBubbleEvent>().Unsubscribe(OnShowBubble);
	}
	
	public void OnShowBubble(string text) {
 
        _text.text = text;
        // The timer spans hold plus fade, and a new text that arrives mid-fade restarts it at full
        // opacity.
        _timer = _showDefaultTime + _fadeTime;

        _bubble.gameObject.SetActive(true);

        Color b = _bubble.color;
        b.a = _maxOpacity;
        _bubble.color = b;


        _text.gameObject.SetActive(true);

        b = _text.color;
        b.a = _maxOpacity;
        _text.color = b;
		
	}
	
	public void Update() {
		if(_timer <= 0) {
			return;
		}
		
		_timer -= Time.deltaTime;
		if(_timer <= 0) {
            _bubble.gameObject.SetActive(false);
            _text.gameObject.SetActive(false);
		} else if(_timer <= _fadeTime) {
			// Alpha scales down from _maxOpacity: with the defaults, a bubble lasts 2.5 seconds
			// and starts fading after 2, and with 0.25 seconds left its alpha is 0.4.
			float alpha = (_timer/_fadeTime)*_maxOpacity;

            Color b = _bubble.color;
            b.a = alpha;
            _bubble.color = b;
			

            _text.gameObject.SetActive(true);            
            b = _text.color;
            b.a = alpha;
			_text.color = b;
		}
	}
	
}
